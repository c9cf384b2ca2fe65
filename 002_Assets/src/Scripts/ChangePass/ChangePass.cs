using UnityEngine;
using UnityEngine.UI;

public class ChangePass : MonoBehaviour
{
    public ADokManager adok;
    public Text txtResult;
    public InputField newPass;
    public InputField oldPass;
    // Start is called before the first frame update
    void Start()
    {
        adok.OnChangePass += Adok_OnChangePass;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void EditPassword()
    {
        adok.ChangePassword(oldPass.text, newPass.text, newPass.text);
    }
    void Adok_OnChangePass(ADokManager.ChangePassResult changePassResult)
    {
        txtResult.text = "changePassResult: " + changePassResult.ToString();
    }
}
