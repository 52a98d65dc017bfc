/*
 * Decides whether to show a web-page banner inside a frame, then positions and loads a
 * WebViewObject over a sprite's on-screen area. Awake hides the frame, reads the display rate and
 * the installed package name from PlayerPrefs, and attaches the install checker and web view.
 * EnableDisplay must return true first: that path sets the margins, loads the URL and sets isinit.
 * Display and Close, through ViewStat, then show or hide the frame and web view together.
 */
using UnityEngine;

public class ActPackage : MonoBehaviour
{
    #region フィールド
    [SerializeField] private GameObject frame;
    [SerializeField] private UIBasicSprite sprite;
    private bool view_stat;
    private bool autoshow;
    private int rate;
    private string installed;  // インストール済みパッケージ
    private InstallCheckPlugin ic;
    private WebViewObject webviewobj;
    private UniWebView uniwebview;
    private string errmessage;
    private Collider2D spritecoll2d;
    private bool isinit;

    //UniWebView用余白
    UniWebViewEdgeInsets insets;
    #endregion

    public delegate void UniWebComplete(bool success);
    public UniWebComplete OnUniWebComplete;


    #region プロパティ
    /// <summary>
    /// Reads visibility from the frame only, but writes it to both the frame and the web view so
    /// they stay in step.
    /// </summary>
    public bool ViewStat{
        get{ return frame.activeSelf;}
        set{
            frame.SetActive(value);
            if (webviewobj != null) {
                webviewobj.SetVisibility(value);
            }
        }
    }
    #endregion

    #region MonoBehaviourメソッド
    void Awake ()
    {
        errmessage = string.Empty;
        // 最初は非表示
        if (frame.activeSelf) {
            frame.SetActive (false);
        }

        // ダウンロードページへ飛ぶ確率を取得
        rate = PlayerPrefs.GetInt ("actadRate", 10);

        // ダウンロード済みパッケージは何回でも起動できるよう保存
        installed = PlayerPrefs.GetString ("actadPackage", string.Empty);

        ic = this.gameObject.AddComponent<InstallCheckPlugin>();

        spritecoll2d = sprite.GetComponent<Collider2D>();

        #region "UniWebViewの設定"
        if (webviewobj == null) {
            // WebViewObject組み付け
            webviewobj = this.gameObject.AddComponent<WebViewObject>();
            webviewobj.Init((string msg) => {
                Debug.Log (string.Format ("CallFromJS[{0}]", msg));
            });
        }
        #endregion
    }

    void Start ()
    {
    }
    #endregion


    #region バナー表示可否
    public bool EnableDisplay ()
    {
        // インストール未・ランダムが表示確率以下なら表示
        if (AdManager.IsAd && !ic.isInstalled(installed) && (UnityEngine.Random.Range (1, 10) < rate)) {
            SetUniWebViewMargin();
            Debug.Log ("ActAd: Display OK");
            return true;
        } else {
            Debug.Log ("ActAd: dont Displayed");
            spritecoll2d.enabled = false;
            return false;
        }
    }
    #endregion

    #region 制御
    public void Display ()
    {
        // isinit becomes true only after a successful load in SetUniWebViewMargin, so calling this
        // before EnableDisplay has returned true only logs a warning.
        if (!isinit) {
            DebugEx.AdLogWarning("ActPackage--->Init Err!!");
            return;
        }
        Debug.Log ("ActPackage--->Display start!!!!!!!");
        ViewStat = true;
    }

    public void Close ()
    {
        if (!isinit) {
            DebugEx.AdLogWarning("ActPackage--->Init Err!!");
            return ;
        }
        Debug.Log ("ActPackage--->Close start!!!!!!!");
        ViewStat = false;
    }
    #endregion

    #region "ActAd"でしか利用できない
    private void SetUniWebViewMargin(){

       // The collider bounds are converted to screen pixels here, before the collider is disabled
       // below.
       Vector3 min = UICamera.mainCamera.WorldToScreenPoint (spritecoll2d.bounds.min);
       Vector3 max = UICamera.mainCamera.WorldToScreenPoint (spritecoll2d.bounds.max);
        int offset_h=(int)min.x;
        int offset_w=(int)min.y;

        int offset_h_2=Screen.width-(int)max.x;
        int offset_w_2=Screen.height-(int)max.y;

        spritecoll2d.enabled = false;

        // The arguments go in as left, top, right, bottom. Screen y grows upward, so for a sprite
        // spanning x 100..500 and y 200..600 on a 720x1280 screen, this passes 100, 680, 220, 200.
        webviewobj.SetMargins(offset_h,offset_w_2,offset_h_2,offset_w);
       try {
		webviewobj.LoadURLWithData(GetAccessURL());
		isinit=true;
        } catch (System.Exception) {
		// A throwing load leaves isinit false, so later Display and Close calls do nothing.
		isinit=false;
        }

    }



    #region アクセスURL生成
    string GetAccessURL ()
    {
        string fid = string.Empty;
        fid = "10196";

        string baseurl = PublicMethod.StringBuild (new object[] { ServerExamination.BaseURL.TrimEnd ('/').Replace ("nighttrain", string.Empty), "api/escape/actpackage.php", "?fid=", fid, "&os=", "android", "&version=", "100" });
        // The unique_id value is decrypted from a stored PlayerPrefs entry. The log below prints
        // only baseurl, without this id.
        string url = PublicMethod.StringBuild (new object[] { baseurl, "&unique_id=", Crypt.Decrypt (PlayerPrefs.GetString ("クッキー")) });

        Debug.Log ("ActWebViewURL------>URL：" + baseurl);

        return url;
    }

    #endregion

    #region "UniWebView"(Obsolete)

#pragma warning disable 0618

    public void LoadUniWebView(){
        ViewStat = true;
    }

    public void Reload ()
    {
    }
    #endregion
}
#endregion
