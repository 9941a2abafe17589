/*
 * Runs the title screen as a small state machine stepped in Update. A greeting message closes
 * after a wait or an early tap. On the first boot a yes/no prompt follows and stores the answer in
 * Setting.Gimmick; later boots skip it. In the waiting state the start button and a repositioned
 * extra button appear, and the extra button opens a panel with a web page sized to the screen,
 * torn down by Update after its callback or close button. OpenWindow and CloseWindow share one
 * flag, so only one pop-up tween runs at a time.
 */
using System;
using App.Archive;
using App.Data;
using Core;
using UnityEngine;

namespace App
{
    public class TitleController : ControllerBase<TitleController>
    {
        /// <summary>
        /// Update acts on Message, Wait, WebView, Close and GameStart. Gimmick waits for the yes/no
        /// buttons, and None does nothing.
        /// </summary>
        private enum Status
        {
            None,
            Message,
            Gimmick,
            Wait,
            WebView,
            Close,
            GameStart,
        }

        [SerializeField]
        private TextData textData;

        /// <summary>
        /// The message closes itself once messageTimer passes this value; a tap can close it early
        /// only after messageSkipTime.
        /// </summary>
        [Core.Float("秒", "移動するまでの待機時間"), SerializeField]
        private float messageWaitTime = 2.5f;

        [Core.Float("秒", "スキップ可能になる時間"), SerializeField]
        private float messageSkipTime = 0.5f;

        [SerializeField]
        private GameObject message;

        [SerializeField]
        private GameObject gimmick;

        [SerializeField]
        private UILabel messageLabel;

        [SerializeField]
        private UILabel gimmickLabel;

        [SerializeField]
        private UILabel gimmickCheckLabel;

        [SerializeField]
        private GameObject azami_button;

        [SerializeField]
        private GameObject start_button;

        [SerializeField]
        private GameObject azami;


        private Status status;

        private float messageTimer;

        // ポップアップ時間
        private static readonly float PopUpTime = 0.2f;
        // 消えた状態のスケール
        private static readonly Vector3 DisableScale = new Vector3(0.01f, 0.01f, 0.01f);

        /// <summary>
        /// True while an open or close tween runs. OpenWindow and CloseWindow ignore calls until
        /// the tween's finish callback clears it.
        /// </summary>
        private bool windowAnime;

        // ---- WebView ----

        // 浏览器对象
        private WebViewObject webViewObject;
        // WebView是否开启
        private bool isWebView = false;

        // 世界坐标系下位置的值进行了替换，原本的长宽比是1/0.6666666，但我们追求的长宽比是1.333333
        private float pos_y;

        // 现存的元素世界坐标系下的位置，理想的长宽比是1/1.3333333，即基准为320和480，未来还有一个标准为384
        private float basis_y = 320;             // 原本点击语音的锚点Y轴
        private float basis_y2= 480;             // 原本开始按钮的Y轴
        private float azami_pos_y = 410;         // 点击语音展示的图片Y轴

        // WEBVIEW的Y，不同的元素，位置不一样
        private float webview_y = 50;
        private float webview_y2 = 130;
        
        // WEBVIEW的X，不同的元素，位置不一样
        private float webview_x = 30;
        
        // 基准的WEBVIEW长宽
        private float webview_basis_y = 800;
        private float webview_basis_x = 480;

        // 增加宽度时，基于什么值进行增量以及增量的值   当前的比率公式为  add_margin / add_margin_basis
        // 用内部公式先算出与900的比率，使用比率乘以高度差距，结果再乘以添加的内边距值得出目标值
        private float add_margin_basis = 480;
        /// <summary>
        /// Extra margin added for every add_margin_basis pixels of screen height above
        /// webview_basis_y, used for the top and bottom margins in GetWebViewMargin.
        /// </summary>
        private float add_margin = 20;

        // ----------------------


        private void Start()
        {
            this.status = Status.Message;
            
            this.message.SetActive(true);
            this.gimmick.SetActive(false);
            
            this.messageTimer = 0f;
            
            this.windowAnime = false;

            // 抵消掉导致上下内边框不是20的像素差，保证四个角的坐标精准
            pos_y = ToRoundDown((float)Screen.height / Screen.width * basis_y, 2);

            this.SetText();
        }

        private void Update()
        {
            switch (this.status)
            {
                // Time is counted only while the message is visible. Repeated CloseMessage calls
                // after the wait are dropped by windowAnime while the close tween runs. Once the
                // tween has hidden the message, which after CloseMessage happens this way only on
                // a first boot, the prompt pops up and the state moves to Gimmick.
                case Status.Message:
                    if (this.message.activeSelf)
                    {
                        this.messageTimer += UnityEngine.Time.deltaTime;
                        if (this.messageTimer > this.messageWaitTime)
                        {
                            this.CloseMessage();
                        }
                    }
                    else
                    {
                        this.OpenWindow(this.gimmick);
                        this.status = Status.Gimmick;
                    }

                    break;
                // This runs every frame while waiting but acts only on hidden buttons. The extra
                // button is moved once to azami_pos_y + (pos_y - basis_y2) and shown; a 1080x1920
                // screen gives pos_y 568.88 and y 498.88. The start button is shown unless the web
                // page is open.
                case Status.Wait:
                    // 如果锚点未激活，则放出锚点，并且按照基准进行计算
                    if (!azami_button.activeSelf)
                    {
                        // 原本是Y轴410，偏差是和480的差；所以根据当前的宽高比就正好弥补了偏差，手算234
                        azami_button.transform.localPosition = new Vector3(azami_button.transform.localPosition.x, azami_pos_y + (pos_y - basis_y2), azami_button.transform.localPosition.z);
                        azami_button.SetActive(true);
                    }

                    // 如果开始按钮未激活，则只进行激活
                    if (!start_button.activeSelf && !isWebView)
                    {
                        start_button.SetActive(true);
                    }
                    
                    
                    break;
                case Status.WebView:
                    // Set by the page callback: hide and destroy the page, close the panel, then
                    // open the store page externally.
                    webViewObject.SetVisibility(false);
                    Destroy(webViewObject.gameObject);
                    webViewObject = null;

                    this.CloseWindow(azami);
                    start_button.SetActive(true);

                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sampleapp&hl=ja");

                    isWebView = false;

                    this.status = Status.Wait;

                    break;

                // Same teardown as the WebView case, set by AzamiCloseButton, but without opening
                // the external link.
                case Status.Close:
                    webViewObject.SetVisibility(false);
                    Destroy(webViewObject.gameObject);
                    webViewObject = null;

                    this.CloseWindow(azami);
                    start_button.SetActive(true);

                    isWebView = false;

                    this.status = Status.Wait;
                    break;
                // Moving to None right after the call makes GameStartEvent run only once.
                case Status.GameStart:

                    Singleton<Main>.Instance.GameStartEvent();
                    this.status = Status.None;
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A tap skips the message only after messageSkipTime has passed.
        /// </summary>
        private void OnClick()
        {
            if (this.status == Status.Message && this.messageTimer > this.messageSkipTime)
            {
                this.CloseMessage();
            }
        }

        /// <summary>
        /// On the first boot only the message is closed, and Update later shows the prompt. On any
        /// later boot the prompt is skipped and the screen goes straight to Wait.
        /// </summary>
        private void CloseMessage()
        {
            if (this.status == Status.Message)
            {
                if (Setting.BootCount <= 1)
                {
                    this.CloseWindow(this.message);
                }
                else
                {
                    this.CloseWindow(this.message);
                    this.status = Status.Wait;
                }
            }
        }
        
        /// <summary>
        /// Pops the object up from DisableScale to full size over PopUpTime. The call is dropped
        /// while another tween runs.
        /// </summary>
        private void OpenWindow(GameObject go)
        {
            if (!this.windowAnime)
            {
                this.windowAnime = true;
                
                go.transform.localScale = DisableScale;

                go.SetActive(true);

                TweenScale ts = TweenScale.Begin(go, PopUpTime, Vector3.one);
                
                // Clearing first leaves this callback as the only one run when the tween ends.
                ts.onFinished.Clear();
                ts.onFinished.Add(new EventDelegate(() => {windowAnime = false;}));
            }
        }
        
        /// <summary>
        /// Shrinks the object to DisableScale and deactivates it when done. This is also dropped
        /// while another tween runs, so a close requested during an open has no effect.
        /// </summary>
        private void CloseWindow(GameObject go)
        {
            if (!this.windowAnime)
            {
                this.windowAnime = true;

                TweenScale ts = TweenScale.Begin(go, PopUpTime, DisableScale);

                ts.onFinished.Clear();
                ts.onFinished.Add(new EventDelegate(() =>
                {
                    go.SetActive(false);
                    windowAnime = false;
                }));
            }
        }

        private void SetText()
        {
            this.messageLabel.text = this.textData.GetText("Title_Message");

            this.SetGimmickText();
            this.gimmickCheckLabel.text = textData.GetText("Title_Gimmick_Check");
        }

        private void SetGimmickText()
        {
            this.gimmickLabel.text = this.textData.GetText("Title_Gimmick_Android");
        }

        public void GimmickYesButton()
        {
            // A tap while the prompt is still popping up is ignored, since it could not close it.
            if (this.status == Status.Gimmick && !this.windowAnime)
            {
                Setting.Gimmick = true;

                CloseWindow(gimmick);
                this.status = Status.Wait;
            }
        }

        public void GimmickNoButton()
        {
            if (this.status == Status.Gimmick && !this.windowAnime)
            {
                // Same as the yes button, but stores false.
                Setting.Gimmick = false;

                CloseWindow(gimmick);
                this.status = Status.Wait;
            }
        }

        /// <summary>
        /// Only sets the state; Update tears the web page down on its next frame.
        /// </summary>
        public void AzamiCloseButton()
        {

            this.status = Status.Close;

        }

        // 点击语音锚点的回调
        public void AzamiButton()
        {

            // Ignored unless waiting with no page open, so repeated taps do not create a second
            // page.
            if (this.status == Status.Wait && !isWebView)
            {
                // 激活语音展示的图片
                this.OpenWindow(azami);

                // 新建WebView物体
                webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
                // 初始化WebView，并绑定回调逻辑,回调中修改状态
                webViewObject.Init(
                    cb: (msg) =>
                    {
                        // Any message from the page sends Update into the WebView case.
                        this.status = Status.WebView;
                    });
                
                // 加载路径
                webViewObject.LoadURL("http://content.example/yam2/azami.html");

                // 让WebView可视化
                webViewObject.SetVisibility(true);

                // Logs the screen size and the values used for the margins below.
                Debug.Log("Screen.width:" + Screen.width);
                Debug.Log("Screen.height:" + Screen.height);

                Debug.Log("pos_y:" + pos_y);
                Debug.Log("basis_y2:" + basis_y2);

                Debug.Log("height:" + webview_y * (Screen.height / webview_basis_y));
                
                // 限定坐标和大小绘制
                webViewObject.SetMargins(GetWebViewMargin(0), GetWebViewMargin(1), GetWebViewMargin(2), GetWebViewMargin(3));

                // 记录WebView状态
                isWebView = true;

                // 隐藏开始按钮
                start_button.SetActive(false);

            }
        }

        // 获取设置缺失的值
        private int GetWebViewMargin(int type)
        {
            // Turns design-space margins into pixels for the current screen. Types 0 and 2 scale
            // webview_x by Screen.width / 480. Types 1 and 3 scale webview_y or webview_y2 by
            // Screen.height / 800 and add 20 pixels per 480 pixels of height above 800. On
            // 1080x1920 this gives 67, 166, 67 and 358, and any other type gives 0.
            int margin = 0;


            switch (type)
            {
                case 0:
                    margin = (int)(webview_x * (Screen.width / webview_basis_x));
                    break;
                case 1:
                    // 1是原本的物理分辨率，与渲染分辨率的差除以基准差，得出差距比率，在三者相乘获得增量，与原本的值相加
                    margin = (int)(webview_y * (Screen.height / webview_basis_y)) + (int)((Screen.height - webview_basis_y) / add_margin_basis * add_margin);
                    break;
                case 2:
                    margin = (int)(webview_x * (Screen.width / webview_basis_x));
                    break;
                case 3:
                    margin = (int)(webview_y2 * (Screen.height / webview_basis_y)) + (int)((Screen.height - webview_basis_y) / add_margin_basis * add_margin);
                    break;
                default:
                    break;
            }

            return margin;

        }

        /// <summary>
        /// Cuts val to the given number of decimals, toward zero: with 2 digits, 568.888 gives
        /// 568.88 and -1.239 gives -1.23.
        /// </summary>
        private float ToRoundDown(float val, int digits)
        {
            double tens = Math.Pow(10, digits);

            if (val > 0)
                return (float)(Math.Floor(val * tens) / tens);
            else
                return (float)(Math.Ceiling(val * tens) / tens);
        }
        
        /// <summary>
        /// Starts the game only from Wait with no page open; Update makes the actual call on the
        /// next frame.
        /// </summary>
        public void StartButton()
        {

            if (this.status == Status.Wait && !isWebView)
            {
                this.status = Status.GameStart;
            }
        }
    }
}
