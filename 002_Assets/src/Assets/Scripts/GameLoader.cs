/*
 * Downloads a game list from the server and builds one button per entry by cloning refBtn. Load
 * restarts the _Load coroutine, which removes earlier buttons and posts the user id with an
 * encrypted check value. It then decrypts and parses the reply and fills each clone's EachArGame
 * ids. Once a list has arrived, IsAppLoaded stops OnEnable from loading again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLoader : MonoBehaviour {
	public DataManager data;
	public MenuManagerAr menuMgr;


	public GameObject refBtn;


	private bool isLoaded=false;
	public List<GameObject> Btns;
	public GameObject Loading;
	public GameObject tryAgain;
	public bool IsLoadOnStart=false;
	public bool IsAppLoaded=false;

	void OnEnable(){
		if(IsLoadOnStart && !IsAppLoaded){
			Invoke("Load",1f);
		}
	}



	public void Load(){
		// StartCoroutine cannot run on an inactive object, so calls made while hidden do nothing.
		// Stopping first keeps only one _Load running.
		if(gameObject.activeInHierarchy){
			tryAgain.SetActive(false);
			Loading.SetActive(false);
			StopCoroutine("_Load");
			StartCoroutine("_Load");
		}
	}
	IEnumerator _Load(){
		Loading.SetActive(true);
		// The list is replaced only on the first run, so entries assigned in the inspector drop
		// out of it without being destroyed.
		if(!isLoaded){
			Btns=new List<GameObject> ();
			isLoaded=true;
		}
		if(Btns.Count>0){
			for(int i=0;i<Btns.Count;i++){
				if(Btns[i]!=null)
					Destroy(Btns[i].gameObject);
			}
		}
		Btns.Clear();
		if(data==null)
			data=FindObjectOfType<DataManager>();
		
		WWWForm form=new WWWForm();
		form.AddField("pid",data.adok.GetUserId());
		form.AddField("h",CryptoHelperClSln.CryptoHelper.Encrypt(""+data.adok.GetUserId()+"_GetGame"));
		// The ticks value makes each request URL different.
		WWW www=new WWW(data.Domain+"/"+data.WebFolder+"/GetGames.php?t="+System.DateTime.Now.Ticks, form);
		yield return www;
		Debug.Log("GetItems.php  www:"+www.text);
		try{
			if (www.error == null)
			{
				string res="";
				res=CryptoHelperClSln.CryptoHelper.Decrypt(www.text);

				Debug.Log("GetItems.php  res:"+res);
				JSONObject json=JSONObject.Create(res);

				for(int i=0;i<json.Count;i++){
					JSONObject _json=json[i];
					GameObject newbtn = Instantiate(refBtn);
					newbtn.transform.SetParent(refBtn.transform.parent);
					newbtn.transform.localPosition = refBtn.transform.localPosition;
					newbtn.transform.localRotation = refBtn.transform.localRotation;
					newbtn.transform.localScale = refBtn.transform.localScale;
					Btns.Add(newbtn);

					EachArGame item=newbtn.GetComponent<EachArGame>();
					// Strips the JSON quotes and unescapes "\/"; for example, the quoted raw text
					// a\/b becomes a/b.
					item.id=_json.GetField("id").ToString().Trim().Replace("\"","").Replace("\\/","/");
					item.devId=_json.GetField("devId").ToString().Trim().Replace("\"","").Replace("\\/","/");
					item.catId=_json.GetField("catId").ToString().Trim().Replace("\"","").Replace("\\/","/");

					newbtn.name=item.id;
					newbtn.SetActive(true);
					item.Load();
				}
				IsAppLoaded=true;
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
