/*
 * Loads serialized segments from text assets under the Resources folder "Segments", deserializes
 * each through SegmentFactory, and returns them sorted case-insensitively by asset name.
 */
using System;
using UnityEngine;

public class SegmentsLoader  {

	public static Segment[] GetGroup(string[] fileNames) {
		Segment[] result = null;
			result = LoadGroup(fileNames);
		return result;
	}

	static Segment[] LoadGroup(string[] fileNames) {
		Segment[] result = null;
		UnityEngine.Object[] textAssets = new UnityEngine.Object[fileNames.Length];
		string nameLog = "";
		for (int i = 0; i < fileNames.Length; i++) {
			textAssets[i] = Resources.Load<TextAsset>("Segments/" + fileNames[i]);
			if(textAssets[i] == null)
			{
				DortanorLog.Error("找不到道路", fileNames[i]);
			}

			nameLog += fileNames[i] + ",";
		}

		Debug.Log("LoadGroup " + nameLog);
		// Missing files are only logged above; dropping the nulls here keeps them out of the
		// result, so the returned array can be shorter than fileNames.
		textAssets = Array.FindAll(textAssets, textAsset => textAsset != null);
		Array.Sort(textAssets, SortByName);
		result = new Segment[textAssets.Length];
		for (int i = 0; i < textAssets.Length; i++) {
			result[i] = DataSerializer.Deserialize((textAssets[i] as TextAsset).bytes, SegmentFactory.Instance) as Segment;
			// The asset name becomes the id, overwriting any id the deserialized data set.
			result[i].id = textAssets[i].name;
		}
		// The text assets are released once their bytes have been turned into segments.
		for (int i = 0; i < textAssets.Length; i++) Resources.UnloadAsset(textAssets[i]);
		return result;
	}

	static int SortByName(UnityEngine.Object textAsset1, UnityEngine.Object textAsset2) {
		return string.Compare(textAsset1.name, textAsset2.name, StringComparison.OrdinalIgnoreCase);
	}
}
