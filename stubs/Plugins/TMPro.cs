// Stand-in for TextMesh Pro (TMPro): the text, input field and dropdown members the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TMP_InputField : Selectable
	{
		static TMP_InputField focused;
		public string text { get; set; } = "";
		public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public bool shouldHideMobileInput { get; set; }
		public bool isFocused { get { return focused == this; } }
		public void ActivateInputField() { focused = this; }
	}

	public class TMP_Dropdown : Selectable
	{
		public class OptionData
		{
			public string text { get; set; }
		}

		public class DropdownEvent : UnityEvent<int> { }

		int m_Value;
		public TMP_Text captionText { get; set; }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		// Setting a new value shows it in the caption and raises onValueChanged.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value) return;
				m_Value = value;
				if (captionText != null && value < options.Count) captionText.text = options[value].text;
				onValueChanged.Invoke(value);
			}
		}
	}
}
