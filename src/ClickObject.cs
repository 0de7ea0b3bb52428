/*
 * A Unity test screen that wires scene buttons to the ASCSDKInterface singleton. Start looks up
 * each button by its scene object name and attaches click handlers, registers the pricing, login
 * and logout callbacks, and only then calls Init. Most handlers ask the SDK for a flag before
 * showing an ad, rating or vote dialog, while pay, share and game-data reports pass fixed sample
 * values. Login state and the price list are written into two Text labels. The banner toggle keeps
 * its state in lg, and level_index grows with each shown interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickObject : MonoBehaviour
{
    Text txtState;
    Button IntersBtn;
    Button VideoBtn;
    public Button BannerBtn;
    /// <summary>
    /// Starts at 3 and is raised before each shown interstitial, so the first one is tagged "4".
    /// </summary>
    public int level_index = 3;

    public GameObject Evaluation;
    /// <summary>
    /// Banner toggle state: true means the banner was last hidden. It is flipped on every banner
    /// click before acting.
    /// </summary>
    public bool lg = false;

    Text streamerState;

    // 支付显示
    Text PayText;

    /// <summary>
    /// Supplies the native-ad suffix and the OBB argument in NativeAd; Start never looks it up, so
    /// it has to be assigned in the inspector.
    /// </summary>
    public InputField inputField;

    void Start()
    {
        // GameObject.Find returns null for a missing or inactive object, so each lookup in Start
        // throws if the scene lacks that name.
        txtState = GameObject.Find("TxtState").GetComponent<Text>();
        PayText = GameObject.Find("PayText").GetComponent<Text>();
        // Set before Init, like the login and logout callbacks below, so all three are in place
        // when the SDK starts.
        ASCSDKInterface.Instance.OnPriceData = OnGetParameters;
        
            
        

        // 绑定登录按钮监听器
        Button btnLogin = GameObject.Find("BtnLogin").GetComponent<Button>();
        btnLogin.onClick.AddListener(() =>
        {
            OnLoginClick();
        });


        // 绑定支付按钮监听器
        Button btnPay = GameObject.Find("BtnPay").GetComponent<Button>();
        btnPay.onClick.AddListener(() =>
        {
            OnPayClick(1, 1, "商品描述（Notice）");
        });

        //试玩,打评分
        Button btnRate = GameObject.Find("Evaluation").GetComponent<Button>();
        btnRate.onClick.AddListener(() =>
        {
            OnEvaluationClick();
        });

        // 展示插屏
        IntersBtn = GameObject.Find("Inters").GetComponent<Button>();
        IntersBtn.onClick.AddListener(() =>
        {
            OnIntersClick();
        });

        // 激励视频广告
        VideoBtn = GameObject.Find("ShowVideo").GetComponent<Button>();
        VideoBtn.onClick.AddListener(() =>
        {
            OnshowVideo();
        });

        // 绑定分享按钮监听器
        Button btnShare = GameObject.Find("Share").GetComponent<Button>();
        btnShare.onClick.AddListener(() =>
        {
            Share();
        });

        // 绑定礼包按钮监听器
        Button Gift = GameObject.Find("Gift bag").GetComponent<Button>();
        Gift.onClick.AddListener(() =>
        {
            GiftBagClick();
        });

        // Banner广告
        BannerBtn.onClick.AddListener(() => {
            // 切换方法
            OnBannerClick();
        });

        // 绑定原生广告按钮监听器
        Button Native = GameObject.Find("loadNativeAd").GetComponent<Button>();
        // The native-ad and OBB buttons share one handler that switches on the clicked object's
        // name, so a renamed scene object matches no case and does nothing.
        Native.onClick.AddListener(() =>
        {
            NativeAd(Native.gameObject);
        });

        //绑定键显示原生广告按钮监听器
        Button ShowNative = GameObject.Find("showNativeAd").GetComponent<Button>();
        ShowNative.onClick.AddListener(() =>
        {
            NativeAd(ShowNative.gameObject);
        });

        //绑定隐藏原生广告按钮监听器
        Button HideNativeAd = GameObject.Find("hideNativeAd").GetComponent<Button>();
        HideNativeAd.onClick.AddListener(() =>
        {
            NativeAd(HideNativeAd.gameObject);
        });

        // 绑定下载OBB按钮监听器
        Button OBB = GameObject.Find("LoadOBB").GetComponent<Button>();
        OBB.onClick.AddListener(() =>
        {
            NativeAd(OBB.gameObject);

        });

        //选民意见
        Button Vote = GameObject.Find("Elect").GetComponent<Button>();
        Vote.onClick.AddListener(() =>
        {
            OnElect();
        });

        // 登录成功回调
        ASCSDKInterface.Instance.OnLoginSuc = OnLoginSuc;

        // 登出回调
        ASCSDKInterface.Instance.OnLogout = OnLogout;

        // 初始化
        ASCSDKInterface.Instance.Init();

        // 游戏数据上报
        SubmitGameDataAfferent(3);
        // Reads the rate flag 5 seconds after Start; Invoke finds the method by name, so renaming
        // OnGetRate fails without a compile error.
        Invoke("OnGetRate",5f);
    }
    public void GiftBagClick() {
        ASCSDKInterface.Instance.ExchangeGift("0");
        ASCSDKInterface.Instance.OnGetGiftInfo = null;
        // The handler is replaced with = rather than added with +=, so repeated clicks keep a
        // single logging delegate.
        ASCSDKInterface.Instance.OnGetGiftInfo = delegate (int propNumber,string msg,string type) {

            ASCSDKInterface.Instance.NativeLog("propNumber:" + propNumber +"  msg:"+ msg +"propType:"+ type);
        };
    }
    void OnGetRate()
    {
        bool suc = ASCSDKInterface.Instance.GetRateFlag();
        // The Evaluation object is shown only while the SDK reports that rating is available.
        Evaluation.SetActive(suc);
        ASCSDKInterface.Instance.NativeLog("GetRateFlag:" + suc);
    }

    void OnElect()
    {
        // The flag check and the dialog use the same "begin" key.
        if(ASCSDKInterface.Instance.GetElectFlag("begin"))
        {
            ASCSDKInterface.Instance.ShowElect(true,"begin");
        }

    }
    // Update is called once per frame
    void Update()
    {

        //Android退出后弹窗提示
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The exit dialog appears only where the SDK supports it, but the type-5 data report
            // is sent on every Escape press.
            if (ASCSDKInterface.Instance.IsSupportExit())
            {
                ASCSDKInterface.Instance.SDKExit();
            }
            SubmitGameDataAfferent(5);
        }
    }


    /// <summary>
    /// Only dataType varies: 3 from Start and 5 on Escape. Both time fields get the current second
    /// of the minute as text, for example "42".
    /// </summary>
    void SubmitGameDataAfferent(int type)
    {
        ASCExtraGameData data = new ASCExtraGameData();
        //角色各种状态数据上报
        data.dataType = type;
        /*********以下参数都需要填真实传才有意义 测试暂时写个 */
        data.roleID = "role01";
        data.roleName = "role01";
        data.roleLevel = "10";
        data.serverID = 1;
        data.serverName = "asc";
        data.moneyNum = 1;
        data.roleCreateTime = DateTime.Now.Second.ToString();
        data.roleLevelUpTime = DateTime.Now.Second.ToString();
        ASCSDKInterface.Instance.SubmitGameData(data);

    }
    void NativeAd(GameObject obj)
    {
        ASCSDKInterface.Instance.NativeLog("点击了" + obj.name + "按钮");
        // An empty field counts as "0", so loading with no input targets "native_0", and typing 2
        // targets "native_2".
        string inputValue = (inputField.text == string.Empty)?"0":inputField.text;
        Debug.Log(inputValue);
        switch (obj.name)
        {
            case "loadNativeAd":
                ASCSDKInterface.Instance.LoadNativeAd("native_" + inputValue);
                break;
            case "showNativeAd":
                ASCSDKInterface.Instance.ShowNativeAd("native_" + inputValue);
                break;
            case "hideNativeAd":
                ASCSDKInterface.Instance.HideNativeAd("native_" + inputValue);
                break;
            case "LoadOBB":
                // For OBB an empty field defaults to "1" instead of "0", and the text is read
                // again rather than taken from inputValue.
                string dob = (inputField.text == string.Empty)?"1":inputField.text;
                ASCSDKInterface.Instance.DownloadObb(dob);
                break;
        }

    }

    #region 类UUSDK C#

    /**
     * 回调逻辑
     */
    void OnLoginSuc(ASCLoginResult result)
    {
        // A failed login and an account switch both show OFF; only a plain successful login shows
        // ON.
        if (result.isSuc == false)
        {
            txtState.text = "OFF";
            return;
        }


        if (result.isSwitchAccount)
        {
            // 切换用户
            txtState.text = "OFF";
        }
        else
        {
            txtState.text = "ON";
        }
    }


    public void OnGetParameters()
    {
        ASCSDKInterface.Instance.NativeLog("PointConfig");
        // With a null or empty list nothing is written, so PayText keeps its previous text.
        if (((ASCSDKInterface.Instance.PointConfig != null) && (ASCSDKInterface.Instance.PointConfig.Count > 0)))
        {
            string str = "动态价格计费示例（Dynamic pricing example）\r\n";
            // Adds one line per entry: BillingPoint 1, Price 6 and Quantity 60 give a line with
            // those three labelled values, each followed by ';'.
            for (int i = 0; i < ASCSDKInterface.Instance.PointConfig.Count; i++)
            {

                str += "BillingPoint(编号)：" + ASCSDKInterface.Instance.PointConfig[i].BillingPoint + ";";
                str += "Price(价格)：" + ASCSDKInterface.Instance.PointConfig[i].Price + ";";
                str += "Quantity(道具数量)：" + ASCSDKInterface.Instance.PointConfig[i].Quantity + ";\r\n";
            }
            PayText.text = str;
        }
    }

    /**
     *登出成功回调
     **/
    void OnLogout()
    {
        txtState.text = "OFF";
    }
    /**
     * 用户登录
     **/
    void OnLoginClick()
    {

        ASCSDKInterface.Instance.Login();
    }
    /*
     * 试玩调用评分渠道（IOS2,三星3,其他渠道1）
    */
    void OnEvaluationClick()
    {
        // The click does nothing while rating is unavailable, which matches the visibility that
        // OnGetRate gives the Evaluation object.
        if (ASCSDKInterface.Instance.GetRateFlag())
        {
            ASCSDKInterface.Instance.Evaluation();
        }

    }

    /**
     * 请求插屏广告
     **/
    void OnIntersClick()
    {
        bool flag = ASCSDKInterface.Instance.GetIntersFlag();
        if (flag == true)
        {
            // The index only advances when the flag is true, so refused requests do not skip
            // numbers.
            level_index++;
            ASCSDKInterface.Instance.ShowInters("" + level_index);
        }
    }


    /**
     * 请求激励视频
     **/
    void OnshowVideo()
    {
        bool flag = ASCSDKInterface.Instance.GetVideoFlag();
        if (flag == true)
        {
            ASCSDKInterface.Instance.ShowVideo();
        }
    }

    /*
     *展示隐藏Banner广告
    */
    void OnBannerClick()
    {
        // The flag flips first: the first click sets lg true, hides the banner and relabels the
        // button to offer showing it again.
        lg = !lg;
        if (lg)
        {
            ASCSDKInterface.Instance.HideBanner();
            BannerBtn.transform.GetChild(0).GetComponent<Text>().text = "展示横幅";
        }
        else
        {
            ASCSDKInterface.Instance.ShowBanner();
            BannerBtn.transform.GetChild(0).GetComponent<Text>().text = "隐藏横幅";
        }
    }
    /**
     * 支付
     **/
    void OnPayClick(int Price, int productId, string notice)
    {
        // The pay button calls this with price 1 and productId 1, so productId becomes "1"; every
        // other field is a fixed sample value.
        ASCPayParams payParams = new ASCPayParams();
        //支付时，必须传productId;
        payParams.productId = productId.ToString();
        payParams.productName = "元宝"; //商品名称
        payParams.productDesc = notice;
        payParams.price = Price;  // 支付价格(单位:元)
        payParams.buyNum = 1;           // 购买数量 此处为元宝个数
        payParams.coinNum = 300;
        payParams.serverId = "10";           // 服务器Id 没有传0
        payParams.serverName = "地狱之恋";     // 服务器名，如没有传区服
        payParams.roleId = "asc_24532452";//请接入游戏角色唯一ID 例如接入服务器id_角色ＩＤ    例：s01_r01
        payParams.roleName = "麻利麻利吼";  //角色名
        payParams.roleLevel = 15;          //角色等级
        payParams.payNotifyUrl = "http://localhost:8080/payCallback"; // 游戏服务器回调地址
        payParams.vip = "v15";          //vip等级  (联运不传此参数)

        ASCSDKInterface.Instance.Pay(payParams);
    }
    /**
     * 分享
     * */
    void Share()
    {
        // Every field is a fixed literal; nothing here depends on game state.
        ShareParams shareParams = new ShareParams();
        shareParams.title = "分享标题";              // QQ空间，微博 人人都支持
        shareParams.titleUrl = "http://www.share.example/"; //  QQ空间 h5游戏必须用这个
        shareParams.sourceName = "ASCSDK出处名称"; // QQ空间
        shareParams.sourceUrl = "http://www.share.example/"; // QQ空间
        shareParams.content = "分享内容";       // QQ空间，微博 人人都支持
        shareParams.url = "http://www.share.example/";           // qq 微信 微信朋友圈 需要
        shareParams.imgUrl = "http://www.share.example/";        //各平台都支持
        shareParams.dialogMode = true;  //快速分享
        shareParams.notifyIcon = 1;       //新浪需要传1
        shareParams.notifyIconText = "文字";
        shareParams.comment = "评论，人人网分享必须参数，不能为空"; //人人

        ASCSDKInterface.Instance.Share(shareParams);
    }
    #endregion
}
