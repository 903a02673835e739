using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The content files the app ships with in its resources, so they need no download (MainUIConfig.preloadResources)
/// </summary>
public class GameConfig_PreloadResources : ScriptableObject
{
    [Serializable]
    public class Resource
    {
        public string fileName;
        public string hash;
        public string resourceName;
    }

    /// <summary>
    /// Starts as an empty list, so iterating it needs no null check unless it is reassigned.
    /// </summary>
    public List<Resource> resources = new List<Resource>();
}
