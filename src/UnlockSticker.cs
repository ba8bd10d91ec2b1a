/*
 * Unlocks one random sticker that is still locked. It picks a random resource folder from
 * texturePaths, loads its textures and keeps those whose PlayerPrefs flag, "Sticker" plus the
 * texture name, is 0. If none are locked, that folder is dropped from a working copy and another
 * is tried until no folders are left. The chosen texture is shown on the popup, its flag is set to
 * 1 and the unlock counters are incremented.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockSticker : MonoBehaviour
{

	public UITexture PopupImg;
	public GameObject StickerPopUp;
	public List<string> texturePaths = new List<string>();

	string key = "Sticker";
	List<Texture> lockedStickers = new List<Texture>();
	List<Texture> stickers = new List<Texture>();

	public void UnlockRandomSticker()
	{
		if (texturePaths == null || texturePaths.Count <= 0)
		{
			Debug.Log("No path to stickers are given.");
			return;
		}

		stickers.Clear();
		lockedStickers.Clear();

		List<string> tPaths = new List<string>(texturePaths);
		int size = tPaths.Count;
		int index = UnityEngine.Random.Range(0, size);
		stickers.AddRange(Resources.LoadAll<Texture>(tPaths[index]));

		for(int ii = 0; ii < stickers.Count; ii ++)
		{
			if(PlayerPrefs.GetInt(key + stickers[ii].name, 0) == 0)
				lockedStickers.Add(stickers[ii]);
		}

		while (lockedStickers.Count == 0 && size > 0)
		{
			// Swap-remove: the tried path is overwritten by the last live one and size shrinks.
			// For example, with 3 paths and index 0 tried, slot 0 takes path 2 and the next pick
			// is from slots 0 and 1.
			tPaths[index] = tPaths[size - 1];
			size--;
			index = UnityEngine.Random.Range(0, size);
			stickers.Clear();
			stickers.AddRange(Resources.LoadAll<Texture>(tPaths[index]));

			for(int ii = 0; ii < stickers.Count; ii ++)
			{
				if(PlayerPrefs.GetInt(key + stickers[ii].name, 0) == 0)
					lockedStickers.Add(stickers[ii]);
			}
		}

		if (lockedStickers.Count <= 0)
		{
			Debug.Log("There are no stickers to unlock.");
			return;
		}

		if (lockedStickers.Count > 0)
		{
			StickerPopUp.SetActive(true);
		}

		int stickerIndex = UnityEngine.Random.Range(0, lockedStickers.Count);
		Debug.Log("======================= Unlocked sticker: " + lockedStickers[stickerIndex].name + " ==============================");
		// The scene follows the picked path's place in texturePaths, since tPaths is reordered by swaps.
		PopupImg.GetComponent<StickerPopUp>().SetSceneID(texturePaths.IndexOf(tPaths[index]));
		PopupImg.GetComponent<StickerPopUp>().SetUnlockedSticker(lockedStickers[stickerIndex].name);
		PopupImg.mainTexture = lockedStickers[stickerIndex];

		// Setting this flag makes the sticker count as unlocked and excludes it on later calls.
		PlayerPrefs.SetInt(key + lockedStickers[stickerIndex].name, 1);
		PlayerPrefs.Save();
		PlayerPrefs.SetInt("StickersUnlockedTotal", PlayerPrefs.GetInt("StickersUnlockedTotal", 0) + 1);
		PlayerPrefs.SetInt("StickersUnlockedThisSession", PlayerPrefs.GetInt("StickersUnlockedThisSession", 0) + 1);
		PlayerPrefs.Save();

		Resources.UnloadUnusedAssets();
	}
}
