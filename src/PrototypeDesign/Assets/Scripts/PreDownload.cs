/*
 * Coroutine that copies a fixed set of bundled start files from streaming assets into persistent
 * storage and builds a DLC index for them. Each file is read with WWW, renamed through DB's
 * getMd5Sum and written to persistentDataPath. It is then described by a JSON entry holding its
 * plain name, version 0, its stored name and its asset type. After the last file, the collected
 * array goes to DB.WriteDLC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreDownload {

    /// <summary>
    /// Must be run with StartCoroutine, and DB.GetInstance() has to return a live instance. The
    /// index is written only if the coroutine reaches its end.
    /// </summary>
    public static IEnumerator CopyDLC()
    {
        List<string> allCopyFiles = new List<string>();

        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/CharacterCasualData.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/Scene_0001");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/Scene_0002");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/Scene_0003");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/Scene_0004");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/Scene_0005");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/UI_MAP_land000.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0001");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0004");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0007");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0010");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0019");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0021");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0223");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0269");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0270");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0271");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0272");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0273");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_0274");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0001.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0004.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0007.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0010.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0019.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0021.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0223.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0269.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0270.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0271.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0272.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0273.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/char_icon_0274.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/dialogue_101.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/dialogue_201.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/dialogue_301.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/dialogue_401.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/dialogue_501.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/equipment_0004.png");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/text.json");
        allCopyFiles.Add(Application.streamingAssetsPath + "/Start/android/tutorial.json");


        JSONObject newDLCFile = new JSONObject(JSONObject.Type.ARRAY);
        foreach (string path in allCopyFiles)
        {
            // Takes the part after the last slash. For example, .../Start/android/text.json gives
            // text.json, which is both the getMd5Sum key and the file field of the entry.
            string withoutMd5Name = path.Substring(path.LastIndexOf("/") + 1, path.Length - (path.LastIndexOf("/") + 1));
            string newPath = DB.GetInstance().getMd5Sum(withoutMd5Name);

            // On Android, streamingAssetsPath lies inside the compressed package, so it is read
            // through WWW rather than File APIs. The yield waits until the read completes.
            WWW data = new WWW(path);
            yield return data;

            // A file that fails to load is skipped entirely: nothing is written and it gets no
            // index entry.
            if (string.IsNullOrEmpty(data.error))
            {
                string newFilePath = System.IO.Path.Combine(Application.persistentDataPath, newPath);
                if (System.IO.File.Exists(newFilePath))
                {
                    System.IO.File.Delete(newFilePath);
                }
                System.IO.File.WriteAllBytes(newFilePath, data.bytes);
                
                AssetBundleController.AssetType theType = AssetBundleController.AssetType.ASSET_BUNDLE;

                // The type test checks newFilePath, the name from getMd5Sum, and matches the text
                // anywhere in it. It tries .png first, then .txt, then .json; anything else stays
                // ASSET_BUNDLE.
                if (newFilePath.LastIndexOf(".png") > -1)
                {
                    theType = AssetBundleController.AssetType.IMAGE;
                }
                else if (newFilePath.LastIndexOf(".txt") > -1)
                {
                    theType = AssetBundleController.AssetType.TEXT;
                }
                else if (newFilePath.LastIndexOf(".json") > -1)
                {
                    theType = AssetBundleController.AssetType.JSON;
                }

                // For text.json the entry reads {"file": "text.json", "version": 0, "filePath":
                // newPath, "type": the integer of JSON}.
                JSONObject index1 = new JSONObject("{ \"file\": \"" + withoutMd5Name + "\" ," +
                                               "\"version\": " + 0 + " , " +
                                               "\"filePath\": \"" + newPath + "\" , " +
                                               "\"type\":" + (int)theType + " }");
                newDLCFile.list.Add(index1);
            }

            // Waits one frame before the next file, spreading the copying across frames.
            yield return 0;

        }

        // Written once after the loop, so the index lists only the files copied successfully in
        // this run.
        DB.GetInstance().WriteDLC(newDLCFile);
    }
}
