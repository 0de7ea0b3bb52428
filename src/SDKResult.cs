/*
 * Serializable shapes that JsonUtility fills from SDK callback JSON. Field names must match the
 * JSON keys. SDKCallBack treats a payResult of "0" as success.
 */
using System;
using UnityEngine;

[Serializable]
public class ASCPayResult
{
  public string productId = string.Empty;
  public string payResult = string.Empty;
}

[Serializable]
public class ASCVideoResult
{
  public int videoResult;
}

[Serializable]
public class AdParams
{
    public bool ad_banner;
    public bool ad_inters;
    public bool ad_splash;
    public bool ad_video;
}
