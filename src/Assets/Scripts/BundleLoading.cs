/*
 * Loads a typed asset from a bundle file in the persistent data folder, or shows a popup that
 * leads to the Loading scene and returns null when the asset is missing.
 */
using System;
using UnityEngine;
using UE = UnityEngine;

public class BundleLoading : MonoBehaviour
{
	private static String st_AssetPath = "C:/Users/devuser/OneDrive/Documents/SoulOfDragon/AssetBundles/";

	// Use this for initialization
	void Awake ()
	{
		st_AssetPath = Application.persistentDataPath;
	}
		
	public static UE.Object Load (String st_BundleName, String st_AssetName, Type type)
	{
		UE.Object obj_Object = null; 
		Debug.Log("Path : file://" + Application.persistentDataPath + "/" + st_BundleName);
		using (UE.WWW www = UE.WWW.LoadFromCacheOrDownload ("file://" + Application.persistentDataPath + "/" + st_BundleName, 0)) {
			Debug.Log("AssetName : " + st_AssetName);
			UE.AssetBundle bundle = www.assetBundle;
			// Asset names are looked up under an "assets/" prefix, so "icon.png" becomes
			// "assets/icon.png".
			obj_Object = bundle.LoadAsset ("assets/" + st_AssetName, type);
			if (obj_Object == null) {
				GameObject go_PopupClone = (GameObject)UE.Object.Instantiate (UE.Resources.Load ("Prefabs/UIs/Popup"));
				go_PopupClone.GetComponent<PopupControl> ().setData (
					PopupControl.Mode.NoClose,
					UE.GameObject.Find ("Canvas").transform,
					"리소스 파일 오류",
					"리소스 파일이 손상되었습니다.\r\n다운로드 화면으로 이동합니다.",
					"확인"
				);
				go_PopupClone.GetComponent<PopupControl> ().setOnClickAction (
					() => {
						Application.LoadLevel ("Loading");
					});
				bundle.Unload (false);
				www.Dispose ();
				return null;
			}

			// Unload(false) frees the bundle but keeps objects already loaded from it alive, so
			// the returned asset stays usable.
			bundle.Unload (false);
			www.Dispose ();
		}
		return obj_Object;
	}

	private static System.Action ud;
}
