/*
 * Fetches one advertising banner for the placement in myplace and shows its picture through
 * imgBanner. The POST carries the user id, the placement name and an encrypted check value. Only
 * the first entry of the decrypted JSON reply is read, and its ids and picture address are stored
 * in the public fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetAdvertiseBanner : MonoBehaviour {
	public DataManager data;
	public MenuManagerAr menuMgr;
	public string id = "";

	public int projectId = -1;
	public int catId = -1;
	public int devId = -1;
	public int pageId = -1;

	public string picAddress;
	public AdverPlace myplace;

	public enum AdverPlace { Main01,Game01 };

	private bool isLoaded=false;
	public GameObject Loading;
	public GameObject tryAgain;
	public ImageLoader imgBanner;

	void OnEnable(){
		// isLoaded turns true only after a successful parse, so each enable retries after one
		// second until a banner has loaded.
		if(!isLoaded){
			Invoke("Load",1f);
		}
	}

	public void Load(){
		if(gameObject.activeInHierarchy){
			tryAgain.SetActive(false);
			Loading.SetActive(false);
			StopCoroutine("_Load");
			StartCoroutine("_Load");
		}
	}
	IEnumerator _Load(){
		Loading.SetActive(true);
		if(data==null)
			data=FindObjectOfType<DataManager>();
		
		WWWForm form=new WWWForm();
		form.AddField("pid",data.adok.GetUserId());
		form.AddField("typ",myplace.ToString());
		// The check value is the user id followed by the placement name; for example, id 7 at
		// Main01 encrypts "7Main01".
		form.AddField("h",CryptoHelperClSln.CryptoHelper.Encrypt( ""+data.adok.GetUserId()+myplace.ToString() ));

		WWW www=new WWW(data.Domain+"/"+data.WebFolder+"/GetAdvertiseBanner.php", form);
		yield return www;

		try{
			if (www.error == null)
			{
				string res="";
				res=CryptoHelperClSln.CryptoHelper.Decrypt(www.text);

				JSONObject json=JSONObject.Create(res);
				JSONObject _json=json[0];
				{
					id=_json.GetField("id").ToString().Trim().Replace("\"","").Replace("\\/","/");
					// int.Parse throws on non-numeric text. The catch below then shows tryAgain,
					// and isLoaded stays false because it is set last.
					catId=int.Parse(_json.GetField("catId").ToString().Trim().Replace("\"","").Replace("\\/","/"));
					devId=int.Parse(_json.GetField("devId").ToString().Trim().Replace("\"","").Replace("\\/","/"));
					pageId=int.Parse(_json.GetField("pageId").ToString().Trim().Replace("\"","").Replace("\\/","/"));
					projectId=int.Parse(_json.GetField("projectId").ToString().Trim().Replace("\"","").Replace("\\/","/"));
					picAddress=_json.GetField("picAddress").ToString().Trim().Replace("\"","").Replace("\\/","/");
					imgBanner.load(picAddress);
					isLoaded=true;
				}
			}
			else
			{
				tryAgain.SetActive(true);
			}
			Loading.SetActive(false);

		}catch(System.Exception ex){
			Debug.Log(ex.Message);
			tryAgain.SetActive(true);
			Loading.SetActive(false);
		}
		www.Dispose();
	}
}
