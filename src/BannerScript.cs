/*
 * Looks up the entry in the cached "banner_list" whose "position" matches the given key. It sets
 * up what a click does: push a scene layer, push a popup, or open a web popup with the entry's
 * URL. It then requests the entry's images through JHBannerManager, passing AddImage as the
 * callback. AddImage shows the first texture it receives, and once two or more have arrived Update
 * rotates them every endTime seconds. A second set under "image2" goes into imageList2 through
 * AddImage2. clickEvent stays null until init finds an entry, and OnBannerClick ignores clicks
 * until then.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BannerScript : MonoBehaviour 
{
	public UITexture textureBanner;
	private string clickEvent;
	private string note;
	private string note2;
	private string url;
	private int scene;
	private int popup;
	/// <summary>
	/// Textures in the order AddImage receives them; init clears it and Update cycles through it.
	/// </summary>
	private List<Texture> imageList = new List<Texture>();

		/// <summary>
		/// Created only when the entry has an "image2" key; AddImage2 is the only code that fills
		/// it.
		/// </summary>
		private List<Texture> imageList2;

		/// <summary>
		/// Time the current image went up; Update compares it with endTime, which is seconds per
		/// image.
		/// </summary>
		private float startTime;
		private float endTime = 5f;
		/// <summary>
		/// Position in imageList of the texture currently on screen.
		/// </summary>
		private int index;

	public void init (string _position)
	{
        // Null when the list is missing or no entry has this position; that case falls to the
        // final else.
        Dictionary<string, object> bannerInfo = GetBannerInfo(_position);
        // Resets the slideshow so a repeated init starts again from the first texture.
        imageList.Clear();
        index = 0;

        if (bannerInfo != null)
        {
            clickEvent = SYDefine.convertObjectToString(bannerInfo, "click_event");
            note = SYDefine.convertObjectToString(bannerInfo, "note");
            note = SYDefine.convertStringNewLine(note);
            note2 = SYDefine.convertObjectToString(bannerInfo, "note2");
            note2 = SYDefine.convertStringNewLine(note2);
            url = SYDefine.convertObjectToString(bannerInfo, "url");
            url = "http://" + SYDefine.convertStringURL(url);

            if (clickEvent.Equals("popup"))
            {
                // The button and a BoxCollider sized to the texture are added only when no
                // UIScaleButton exists yet, so calling init again does not stack components.
                UIScaleButton button = this.gameObject.GetComponent<UIScaleButton>();
                if (button == null)
                {
                    button = this.gameObject.AddComponent<UIScaleButton>();
                    button.functionName = "OnBannerClick";
                    button.clickRecvTarget = this.gameObject;
                    BoxCollider box = this.gameObject.AddComponent<BoxCollider>();
                    box.size = new Vector3(textureBanner.width, textureBanner.height);
                }

                popup = SYDefine.convertObjectToInt(bannerInfo, "popup");
            }
            else if (clickEvent.Equals("scene") || clickEvent.Equals("url"))
            {
                UIScaleButton button = this.gameObject.GetComponent<UIScaleButton>();
                if (button == null)
                {
                    button = this.gameObject.AddComponent<UIScaleButton>();
                    button.functionName = "OnBannerClick";
                    button.clickRecvTarget = this.gameObject;
                    BoxCollider box = this.gameObject.AddComponent<BoxCollider>();
                    box.size = new Vector3(textureBanner.width, textureBanner.height);
                }

                // Read for both "scene" and "url"; OnBannerClick uses it only for "scene".
                scene = SYDefine.convertObjectToInt(bannerInfo, "scene");

            }

            Dictionary<string, object> settingsInfo = (Dictionary<string, object>)SYGameInfoManager.Instance.getData("settings");
            // Backslashes are stripped from the base address, and each file name is appended after
            // "/". For example, a base of "host/b" and "a.png" give "host/b/a.png".
            string serverSite = SYDefine.convertObjectToString(settingsInfo, "banner_url").Replace("\\", "");

            ArrayList image1 = SYDefine.convertObjectToArray(bannerInfo, "image1");
            // With at least one image the texture is shown and the button enabled. With none, both
            // are turned off, so an empty banner is not clickable.
            if (image1.Count > 0)
            {
                Dictionary<string, object> md5 = SYDefine.convertObjectToDictionary(bannerInfo, "md5");

                this.textureBanner.gameObject.SetActive(true);
                UIScaleButton button = this.gameObject.GetComponent<UIScaleButton>();
                if (button != null)
                {
                    button.enabled = true;
                }


                foreach (object index in image1)
                {

                    string imageFileName = index.ToString();
                    string md5String = SYDefine.convertObjectToString(md5, imageFileName);
                    string imageFileNamePath = serverSite + "/" + imageFileName;

                    // AddImage receives each texture this request delivers.
                    JHBannerManager.Instance.CheckTexture(imageFileName, imageFileNamePath, md5String, AddImage, null);
                }


            }
            else
            {
                UIScaleButton button = this.gameObject.GetComponent<UIScaleButton>();
                if (button != null)
                {
                    button.enabled = false;
                }

                this.textureBanner.gameObject.SetActive(false);
            }


            // Reuses the same md5 dictionary and base address as image1.
            if (bannerInfo.ContainsKey("image2"))
            {
                Dictionary<string, object> md5 = SYDefine.convertObjectToDictionary(bannerInfo, "md5");

                image1 = SYDefine.convertObjectToArray(bannerInfo, "image2");

                imageList2 = new List<Texture>();
                foreach (object index in image1)
                {

                    string imageFileName = index.ToString();
                    string md5String = SYDefine.convertObjectToString(md5, imageFileName);
                    string imageFileNamePath = serverSite + "/" + imageFileName;

                    JHBannerManager.Instance.CheckTexture(imageFileName, imageFileNamePath, md5String, AddImage2, null);
                }

            }
        }
        else
        {
            UIScaleButton button = this.gameObject.GetComponent<UIScaleButton>();
            if (button != null)
            {
                button.enabled = false;
            }

            this.textureBanner.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// The first texture is shown at once. Each later arrival restarts the timer, so the first
	/// switch comes endTime after the latest texture.
	/// </summary>
	private void AddImage(Texture _texture)
	{
			imageList.Add (_texture);
			if (imageList.Count == 1) 
				{
						textureBanner.material = Define.SetTexture (_texture);
				}
				else if (imageList.Count > 1)
				{
						startTime = Time.time;
				}
	}

		private void AddImage2(Texture _texture)
		{
				imageList2.Add (_texture);
		}
	
	/// <summary>
	/// Linear scan where the first match wins; later entries with the same position are ignored.
	/// </summary>
	private Dictionary<string, object> GetBannerInfo(string _position)
	{
		ArrayList bannerList = (ArrayList)SYGameInfoManager.Instance.getData("banner_list");
		if (bannerList != null)
		{
			foreach (Dictionary<string, object> bannerInfo in bannerList)
			{
				// An entry with no "position" key throws KeyNotFoundException from the indexer.
				string position = bannerInfo["position"].ToString();
				if (position.Equals(_position))
				{
					return bannerInfo;
				}
			}
		}

		return null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With three textures, index goes 0→1→2→0, one step each time more than 5 s have passed.
		if (imageList.Count > 1) 
			{
				float time = Time.time - startTime;

				if (time > endTime) 
					{
						startTime = Time.time;
						index = index + 1 < imageList.Count ? index + 1 : 0;
						textureBanner.material = Define.SetTexture (imageList[index]);
					}
			}
	}

	public string GetNote()
	{
		return note;
	}

	public string GetNote2()
	{
		return note2;
	}

	/// <summary>
	/// Called by the UIScaleButton through its functionName. For "url" the stored address is passed
	/// as "webPath" to the web popup.
	/// </summary>
	private void OnBannerClick()
	{
        if (clickEvent == null)
            return;

		if (clickEvent.Equals("scene"))
		{
			SYSceneManager.Instance.pushLayer((Layer_Index)scene);
		}
		else if (clickEvent.Equals("popup"))
		{
			SYPopupManager.Instance.pushPopup((Popup_Index)popup);
		}
		else if (clickEvent.Equals("url"))
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("webPath", url);
			SYPopupManager.Instance.pushPopup(Popup_Index.PopupWeb, dic);		
		}
	}
}
