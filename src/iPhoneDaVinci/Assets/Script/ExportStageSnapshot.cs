/*
 * Renders a PNG snapshot of every stage prefab. On Start it lists the .prefab files under
 * Assets/Resources/Stages. A coroutine then instantiates each one, points the camera at its edge
 * collider, captures the frame to a file, destroys the instance and waits one second before the
 * next.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class ExportStageSnapshot : MonoBehaviour
{
  public Camera myCamera;
  public int resWidth = 1024;
  public int resHeight = 1024;

  // Use this for initialization
  void Start()
  {
    loadStage();
  }

  // Update is called once per frame
  void Update()
  {
        
  }

  void loadStage()
  {
    // Relative path, resolved against the process working directory.
    string[] thelist = Directory.GetFiles("Assets/Resources/Stages", "*.prefab");
    StartCoroutine(LoadAndCapture(thelist));
  }

  IEnumerator LoadAndCapture(string[] stages)
  {
    foreach (string s in stages)
    {
      // Keeps the text from the last slash, then drops the extension:
      // Assets/Resources/Stages/S1.prefab becomes /S1, so the load path is Stages/S1.
      string theStr = s.Substring(s.LastIndexOf("/"), s.Length - s.LastIndexOf("/"));
      theStr = theStr.Substring(0, theStr.LastIndexOf("."));
      GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Stages" + theStr));
      tk2dTileMap theTileMap = go.GetComponentInChildren<tk2dTileMap>();
      EdgeCollider2D theEdge = go.GetComponentInChildren<EdgeCollider2D>();
      Vector3 thePos = theEdge.bounds.center;
      thePos.z = -100;
      myCamera.transform.position = thePos;
      // Orthographic size is half the visible height, so bounds of 40 by 30 give a size of 30 and
      // a view 60 units tall.
      myCamera.orthographicSize = Mathf.Min(theEdge.bounds.size.x, theEdge.bounds.size.y);
      capscreen(theStr);

      GameObject.Destroy(go);


      yield return new WaitForSeconds(1);
    }

  }

  void capscreen(string theName)
  {
    // 創建一個RenderTexture物件
    RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
    //設置該camera的target texture為新創建的RenderTexture 
    myCamera.targetTexture = rt;
    //使用Texture2D類輸出png圖片
    Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
    //開始渲染
    myCamera.Render(); 
    // ReadPixels copies from the active RenderTexture, so it must be set before reading and
    // cleared afterwards.
    RenderTexture.active = rt;
    screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
    myCamera.targetTexture = null;
    RenderTexture.active = null;
    Destroy(rt);
    byte[] bytes = screenShot.EncodeToPNG();
    string filename = ScreenShotName(theName);
    System.IO.File.WriteAllBytes(filename, bytes);
  }

  public static string ScreenShotName(string stageName)
  {
    // With stage name /S1, the file lands one level above the Assets folder as S1.png.
    return string.Format("/{0}/../{1}.png",
                 Application.dataPath,
      stageName);
  }
}
