// Stand-in for EasyAR Sense (easyar): the AR engine is a renderer and a camera device, so there is no tracking here;
// the host reports a recognised image target by calling ImageTargetController.Found().
using System;
using UnityEngine;

namespace easyar
{
	public enum PathType { Absolute }

	public class ImageTrackerBehaviour : MonoBehaviour { }

	public class ImageTargetController : MonoBehaviour
	{
		public enum TargetType { LocalImage }

		public string TargetPath;
		public string TargetName;
		public PathType Type;
		public ImageTrackerBehaviour ImageTracker;
		public TargetType targetType;

		public event Action TargetFound;

		public void Found()
		{
			if (TargetFound != null) TargetFound();
		}
	}
}
