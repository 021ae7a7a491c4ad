/*
 * Shows one row of the ranking list. The global Refresh fills the name, rank and score directly.
 * The Facebook Refresh shows a placeholder name, starts web requests for the profile picture and
 * profile, and gives the row its own material and a 1x1 white texture. Update polls those
 * requests, loads the picture into the texture and replaces the name with the profile's "name"
 * field, shortened. The row's material and texture are destroyed on the next Refresh and in
 * OnDestroy.
 */
using UnityEngine;
using System.Text;

public class RankingItem : MonoBehaviour
{
	public enum RankingTypeEnum
	{
		Null,
		Global,
		Facebook,
	}

	public RankingTypeEnum _rankingTypeEnum;
	public TextMesh _lastestScoreTextMesh;
	public TextMesh _nameTextMesh;
	public TextMesh _rankTextMesh;
	public MeshRenderer _pictureMeshRenderer;
	public PackedSprite _mePackedSprite;

	protected WWW _pictureWWW;
	protected WWW _profileWWW;
	protected Material _pictureMat;
	protected Texture2D _pictureTex;

	public void Refresh(RankingData.GlobalScoreInfo info)
	{
		_rankingTypeEnum = RankingTypeEnum.Global;
		_nameTextMesh.text = info._name;
		_rankTextMesh.text = info._rank.ToString();
		_lastestScoreTextMesh.text = string.Format("{0:n0}", info._score);
	}

	public void Refresh(RankingData.FacebookScoreInfo info)
	{
		_rankingTypeEnum = RankingTypeEnum.Facebook;
		_nameTextMesh.text = "Loading...";
		_rankTextMesh.text = info._rank.ToString();
		_lastestScoreTextMesh.text = string.Format("{0:n0}", info._score);

		_pictureWWW = new WWW(string.Format("https://graph.facebook.com/{0}/picture", info._facebookId));
		_profileWWW = new WWW(string.Format("https://graph.facebook.com/{0}/", info._facebookId));

		// A row can be refreshed again, so objects made by the previous call are destroyed first.
		if (null != _pictureMat)
		{
			Destroy(_pictureMat);
			_pictureMat = null;
		}

		if (null != _pictureTex)
		{
			Destroy(_pictureTex);
			_pictureTex = null;
		}

		// A copy is made so that loading this row's picture does not change the material shared by
		// every row.
		_pictureMat = Instantiate( _pictureMeshRenderer.sharedMaterial ) as Material;
		_pictureMeshRenderer.sharedMaterial = _pictureMat;

		_pictureTex = new Texture2D(1, 1, TextureFormat.RGB24, false);
		_pictureTex.SetPixel(0, 0, Color.white);
		_pictureTex.Apply();
		_pictureMat.mainTexture = _pictureTex;

		// A scale of zero hides the marker on every row except the player's own.
		_mePackedSprite.gameObject.transform.localScale    = RankingData._instance.fbMeID != info._facebookId ? Vector3.zero : Vector3.one;
	}

	private void OnDestroy()
	{
		if (null != _pictureMat)
		{
			Destroy(_pictureMat);
			_pictureMat = null;
		}

		if (null != _pictureTex)
		{
			Destroy(_pictureTex);
			_pictureTex = null;
		}
	}

	private void Update()
	{
		// Only Facebook rows have requests to poll.
		if (_rankingTypeEnum == RankingTypeEnum.Facebook)
		{
			if (null != _pictureWWW && _pictureWWW.isDone)
			{
				try
				{
					_pictureTex.LoadImage(_pictureWWW.bytes);
				}
				catch (System.Exception ex)
				{
					Debug.LogError(ex);
				}
				// Cleared whether or not loading worked, so each response is handled only once.
				_pictureWWW = null;
			}

			if (null != _profileWWW && _profileWWW.isDone)
			{
				try
				{
					string text = System.Text.Encoding.UTF8.GetString(_profileWWW.bytes);
					JSONObject info = new JSONObject(text);
					if (info.type == JSONObject.Type.OBJECT)
					{
						// Scans keys in order and stops at the first "name". A non-string value
						// leaves the placeholder.
						for (int i = 0; i < info.list.Count; ++i)
						{
							string key = (string)info.keys[i];
							if ("name" == key)
							{
								JSONObject jsonData = (JSONObject)info.list[i];
								if (jsonData.type == JSONObject.Type.STRING)
								{
									_nameTextMesh.text = NormalizeString(jsonData.str, 10);
								}
								break;
							}
						}
					}
				}
				catch (System.Exception ex)
				{
					Debug.LogError(ex);
				}
				_profileWWW = null;
			}
		}
	}

	protected string NormalizeString(string str, int lengthMax)
	{
		// Any backslash collapses the name to "...". Otherwise a 12-character name with a limit of
		// 10 becomes its first 10 characters plus "...".
		if (str.IndexOf('\\') != -1)
			return "...";

		if (str.Length > lengthMax)
			return str.Substring(0, lengthMax) + "...";
		
		return str;
	}
}
