using UnityEngine;

#if UNITY_IOS && !UNITY_EDITOR
using AOT;
#endif


public class SDKCallBack : MonoBehaviour
{
	public SDKCallBack()
	{
	}

	public void OnInitSuc()
  {
      SDKManager.Instance.Login();
  }

  public void OnLoginSuc(string jsonData)
  {
       ASCLoginResult result = JsonUtility.FromJson<ASCLoginResult>(jsonData);
       SDKManager.Instance.m_UserInfo = result;
  }

  public void OnPaySuc(string jsonData)
  {
      ASCPayResult payResult = JsonUtility.FromJson<ASCPayResult>(jsonData);

      if (payResult.payResult == "0")
      {
          int index;
          if (int.TryParse(payResult.productId, out index) && index >= 0 && index < SDKManager.Instance.m_Nums.Length)
              GameDataManager.Instance.GoldCount += SDKManager.Instance.m_Nums[index];
          else
              index = 0;
          if (index == 1)
          {
              GameDataManager.Instance.BuyFirsetProduct = true;
              Window_Store store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
              if (store != null)
                  store.m_FirsetProductGo.SetActive(false);
          }
          UIRoot.Instance.ShowFloatingText("获得" + SDKManager.Instance.m_Nums[index] + "个碧玉", true);
      }
      else
      {
          UIRoot.Instance.ShowFloatingText("购买失败！", true);
      }
  }


  public void OnPlayVideoSuc(string jsonData)
  {
      ASCVideoResult videoResult = JsonUtility.FromJson<ASCVideoResult>(jsonData);
  }

  public void OnGetAdsInfo(string jsonData)
  {
      AdParams ad = JsonUtility.FromJson<AdParams>(jsonData);
      SDKManager.Instance.m_AdData = ad;

      if (ad.ad_inters)
      {
          SDKManager.Instance.Initinters();
          SDKManager.Instance.m_AdData.ad_inters = false;
          CoroutineManager.Instance.DelayStart(2, () =>
          {
              SDKManager.Instance.LoadInters();
              SDKManager.Instance.m_AdData.ad_inters = true;
          }
          );
      }
      if (ad.ad_video)
      {
          SDKManager.Instance.InitVideo();
          SDKManager.Instance.m_AdData.ad_video = false;
          CoroutineManager.Instance.DelayStart(2, () =>
          {
              SDKManager.Instance.LoadVideo();
              SDKManager.Instance.m_AdData.ad_video = true;
          }
            );
      }

      if (ad.ad_banner)
      {
          SDKManager.Instance.m_AdData.ad_banner = false;
          CoroutineManager.Instance.DelayStart(2, () =>
          {
              SDKManager.Instance.m_AdData.ad_banner = true;
          }
          );
      }

      if (SDKManager.Instance.m_AdData.ad_splash)
      {
          SDKManager.Instance.m_AdData.ad_splash = false;
          CoroutineManager.Instance.DelayStart(2, () =>
          {
              SDKManager.Instance.m_AdData.ad_splash = true;
          }
          );
      }
  }
}
