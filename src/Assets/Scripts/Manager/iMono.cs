/*
 * Base MonoBehaviour with helpers for UI objects. It caches components on first use
 * (RectTransform, Animator, CanvasGroup) and offers per-axis setters for position, offsets and
 * scale. Reparenting resets local position and scale, and layers can be changed recursively.
 * Factories create or instantiate objects under a parent, and the static ones serve callers
 * without an instance. SetActive and Destroy are virtual.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class iMono : MonoBehaviour
{
    private string __guid;
    /// <summary>
    /// Created on first read and then kept, so repeated reads on the same object return the same
    /// value.
    /// </summary>
    public string guid { get { if (string.IsNullOrEmpty(__guid)) { __guid = Guid.NewGuid().ToString(); } return __guid; } }

    private Animator __animator;
    /// <summary>
    /// Unity's overloaded null check makes the cache refetch if the Animator is destroyed; when
    /// there is no Animator, GetComponent runs on every access.
    /// </summary>
    public Animator animator { get { if (__animator == null) { __animator = GetComponent<Animator>(); } return __animator; } }

    public float rectWidth
    {
        get { return rectTransform.rect.width; }
    }
    
    public float rectHeight
    {
        get { return rectTransform.rect.height;}
    }

    public RectTransform parentRT
    {
        get
        {
            if (transform.parent != null)
                return transform.parent.GetComponent<RectTransform>();
            else
                return null;
        }        
    }

    private RectTransform __rectTransform;
    public RectTransform rectTransform { get { if (__rectTransform == null) { __rectTransform = GetComponent<RectTransform>(); } return __rectTransform; } }   

    /// <summary>
    /// The offset setters treat each value as a distance from the anchors: Left writes offsetMin.x
    /// and Bottom writes offsetMin.y unchanged.
    /// </summary>
    public float rectTransformLeft
    {
        set
        {
            rectTransform.offsetMin = new Vector2(value, rectTransform.offsetMin.y);
        }
    }
    public float rectTransformRight
    {
        set
        {
            // offsetMax.x grows to the right, so the value is negated to act as an inward inset:
            // setting Right to 10 makes offsetMax.x -10, pulling the right edge 10 units in. Top
            // is written without negation, so a positive value moves the top edge up.
            rectTransform.offsetMax = new Vector2(-value, rectTransform.offsetMax.y);
        }
    }
    public float rectTransformTop
    {
        set
        {
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, value);
        }
    }
    public float rectTransformBottom
    {
        set
        {
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, value);
        }
    }
            
    /// <summary>
    /// Transform.SetParent keeps the world position by default, so local position and scale are
    /// reset afterwards. Zero offsets then make the rect match its anchors, which fills the parent
    /// when the anchors stretch.
    /// </summary>
    public void SetParent( Transform parent )
    {
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        if (rectTransform != null)
        {
            rectTransform.offsetMin = new Vector2(0f, 0f);
            rectTransform.offsetMax = new Vector2(0f, 0f);
        }
    }

    /// <summary>
    /// 設置給MainUISystem &lt; Popup Layer &gt;
    /// </summary>
    public void SetParentAsPopupLayer()
    {
        SetParent(MainUISystem.popupLayer);
    }

    /// <summary>
	/// Equivalent to: gameObject.SetActive;
	/// 設置狀態，可 Override 此 Function，例如: animation, effect
	/// </summary>
	/// <param name="isActive"></param>
	public virtual void SetActive( bool isActive )
    {
        gameObject.SetActive(isActive);
    }

    public float localScale
    {
        // Reads only x, while the setter writes one value to all three axes, so a non-uniform
        // scale such as (2,1,1) reads back as 2.
        get { return transform.localScale.x; }
        set
        {
            transform.localScale = new Vector3(value, value, value);
        }
    }

    public float localX
    {
        get { return transform.localPosition.x; }
        set
        {
            // Each axis setter rebuilds the vector from the other two current values, e.g. setting
            // localX to 5 at (1,2,3) gives (5,2,3).
            transform.localPosition = new Vector3(value, localY, localZ);
        }
    }

    public float localY
    {
        get { return transform.localPosition.y; }
        set
        {
            transform.localPosition = new Vector3(localX, value, localZ);
        }
    }

    public float localZ
    {
        get { return transform.localPosition.z; }
        set
        {
            transform.localPosition = new Vector3(localX, localY, value);
        }
    }

    public float anchoredPositionX
    {
        get { return rectTransform.anchoredPosition.x; }
        set
        {
            rectTransform.anchoredPosition = new Vector2(value, anchoredPositionY);
        }
    }

    public float anchoredPositionY
    {
        get { return rectTransform.anchoredPosition.y; }
        set
        {
            rectTransform.anchoredPosition = new Vector2(anchoredPositionX, value);
        }
    }
    
    CanvasGroup __canvasGroup;
    public CanvasGroup canvasGroup { get { if (__canvasGroup == null) { __canvasGroup = GetComponent<CanvasGroup>(); } return __canvasGroup; } }

    public float alpha
    {
        // Without a CanvasGroup, reads give 0 and writes are ignored. Written values are clamped,
        // so 1.4 is stored as 1.
        get { if (canvasGroup == null) return 0f; return canvasGroup.alpha; }
        set {
            if (canvasGroup != null)
            {
                canvasGroup.alpha = Mathf.Clamp(value, 0, 1);
            }
        }
    }

    public void SetLayerRecursively(Transform referenceT)
    {
        // Compares only the root's layer; if it already matches, children on other layers are left
        // unchanged.
        if (gameObject.layer != referenceT.gameObject.layer)
            SetLayerRecursively(gameObject, referenceT.gameObject.layer);
    }

    public void SetLayerRecursively(int newLayer)
    {
        SetLayerRecursively(gameObject, newLayer);
    }

    /// <summary>
    /// Walks depth first through the transform's children and sets every descendant's layer.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public virtual void Destroy(Action onComplete = null)
    {
		// Unity destroys the object after the current update, so onComplete runs while the object
		// still exists.
		DestroyObject( gameObject );

        if (onComplete != null)
            onComplete();
    }

    public T Instantiate<T>(GameObject prefab) where T : Component
    {
        return InstantiateAt<T>(prefab, rectTransform);
    }

    /// <summary>
    /// forceSetSize is passed on as shouldFixRectOffset. If the instance lacks T, GetComponent
    /// returns null but the object has still been created.
    /// </summary>
    public static T InstantiateAt<T>(GameObject prefab, RectTransform parentRT, bool forceSetSize = false) where T : Component
    {
        return InstantiateAt(prefab, parentRT, forceSetSize).GetComponent<T>();
    }

    public static GameObject InstantiateAt(GameObject prefab, RectTransform parentRT, bool shouldFixRectOffset = false)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        // Same SetParent default as above, so position and scale are reset here; offsets are
        // zeroed only when asked.
        go.transform.SetParent(parentRT);

        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        if (shouldFixRectOffset)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.offsetMin = new Vector2(0f, 0f);
                rt.offsetMax = new Vector2(0f, 0f);
            }
        }

        return go;
    }

    public static T InstantiateAtStaging<T>(GameObject prefab) where T : Component
    {
        return InstantiateAt<T>(prefab, MainUISystem.stagingLayer);
    }
    

    public GameObject AddGameObject(string name)
    {
        return AddGameObject(name, null);
    }

    /// <summary>
    /// Without a parent, the new object sits at the scene root with its default transform.
    /// </summary>
    public GameObject AddGameObject(string name, Transform parentT)
    {
        GameObject obj = new GameObject( name );

        if (parentT != null)
        {
            obj.transform.SetParent( parentT );
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }

        return obj;
    }

    public T AddGameObject<T>(string name) where T: MonoBehaviour
    {
        return this.AddGameObject<T>(name, transform);
    }

    public T AddGameObject<T>(string name, Transform parentT) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(name);

        if (parentT != null)
        {
            obj.transform.SetParent(parentT);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }

        T comp = obj.AddComponent<T>();

        return comp;
    }

    /// <summary>
    /// Static twin of AddGameObject&lt;T&gt; for use without an iMono instance; ApiHandler.Create
    /// calls it with no parent.
    /// </summary>
    public static T CreateGameObject<T>(string name, Transform parentT = null) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(name);

        if (parentT != null)
        {
            obj.transform.SetParent(parentT);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }

        T comp = obj.AddComponent<T>();

        return comp;
    }

    public static T LoadFromResources<T>(string prefabName, Transform parentT) where T : MonoBehaviour
    {		        
		// If the prefab lacks T, the instance is still created but left unparented and null is
		// returned. Here the euler angles are also reset, which the other helpers do not do.
		GameObject obj = Instantiate(Resources.Load(prefabName)) as GameObject;

        if (obj != null)
        {
            T comp = obj.GetComponent<T>();
            
            if (comp != null)
            {
                obj.transform.SetParent(parentT);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.transform.localEulerAngles = Vector3.zero;
            }

            return comp;
        }

        return null;
    }

	#region Sound
	/// <summary>
	/// Plays the sound effect.
	/// </summary>
	/// <param name="soundPath">Sound path.</param>
	public void PlaySoundEffect(string soundPath)
	{
        // Differs from PlaySoundEffectReplaceExisting only in passing false as the last argument.
        AudioController.Play(soundPath, 0f, false);
	}

	/// <summary>
	/// Plays the sound effect replace exisitng.
	/// </summary>
	/// <param name="soundPath">Sound path.</param>
	public void PlaySoundEffectReplaceExisting(string soundPath)
	{
        AudioController.Play(soundPath, 0f, true);
	}
	#endregion
}
