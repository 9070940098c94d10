/*
 * Drives the game's screens, energy economy and cross spawning. Awake binds each button to a
 * handler by index and restores saved values; Update refreshes the texts and runs timers each
 * frame. Button handlers open panels, start or restart a run and send purchases through
 * AndroidTools. State is shared with ForPlayer only through PubStaVar flags, which GameOver polls
 * to show the end screen and to clear and respawn crosses. A purchase is credited only when Jieguo
 * receives "0", using the amount stored in num by the handler that started it, and progress is
 * written to files on pause and on confirmed exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainProgram : MonoBehaviour
{
    List<UnityAction> myActions = new List<UnityAction>();//事件监听集合
    //计数标志
    float manualNum;//血能
    List<float> cross_y = new List<float>();//横杆列表
    List<GameObject> CrossL = new List<GameObject>();//横杆实例列表
    int Cross_num;//场上横杆个数的记录
    float gameTime;//记录游戏时间
    /// <summary>
    /// Seconds counted toward the next energy refill, kept within 0 to 1799 by GameOver and Awake
    /// and saved across sessions.
    /// </summary>
    int hortationTime;//血能计时器

    public DataStore DS;//本地文件存储类
    System.DateTime LastTime;//本地读取的时间
    /// <summary>
    /// Amount credited by Jieguo on success; each purchase handler sets it just before calling Pay.
    /// </summary>
    int num=0;//点击购买时的点数记录

    //布尔值列表
    public GameObject Cross;//横杆实例
    bool isShop = false;//商店界面
    bool isExit = false;//退出界面
    bool isPrompt = false;//提示界面
    bool isStart = false;//开始游戏界面
    bool isjia = false;//判断飘出加血字条件
    bool isZeng;//判断横杆增加数量条件
    public GameObject BJ_Button;//背景按钮

    //游戏物体
    public GameObject storeT;//显示商店与血能值的界面
    public GameObject ExitT;//退出界面
    public UnityEngine.UI.Button[] buttons;//按钮列表
    public GameObject PromptT;//提示购买界面
    public GameObject player;//玩家
    public GameObject OverT;//游戏结束界面
    public GameObject startT;//开始界面
    public GameObject CrossS;//横杆组件
    public Text Success;//成功字符
    public Text Grade;//分数显示界面
    public Text highest_Start;//开始界面下最高分
    public Text highest_Over;//游戏结束界面下最高分
    public Text Grade_over;//游戏结束界面下分数
    public Text Hortation;//血能号角刷新时间
    public Text manualT;//血能界面
    public Text jia;//加血字
    public Text NextT;//下一页
    public GameObject One;//商店第一页
    public GameObject Two;//商店第二页
    bool isNext = false;//判断切换商店
    /// <summary>
    /// One_0 and One_1 use 1 for still available and 2 for already bought; a missing file loads as
    /// 0 and becomes 1 in Awake.
    /// </summary>
    int One_0;//在商店中第一个药是否被购买
    int One_1;//在商店中第二个药是否被购买
    /// <summary>
    /// Gate for ForManual: cleared after a credit and reopened by PayOk, so repeated success
    /// results inside that window add nothing.
    /// </summary>
    bool isOk;//验证是否防止多次购买

    float Speed_Y;//玩家上升的速度
    float cross_pos_y;//横杆在Y轴的随机值
    bool isSuccess = false;//购买是否成功
    float miao=0f;//计时器
    float jiaNum = 0f;//计时器
    float paynum;//计时器
    void Awake()
    {
        myActions.Add(MyListener0);
        myActions.Add(MyListener1);
        myActions.Add(MyListener2);
        myActions.Add(MyListener3);
        myActions.Add(MyListener4);
        myActions.Add(MyListener5);
        myActions.Add(MyListener6);
        myActions.Add(MyListener7);
        myActions.Add(MyListener8);
        myActions.Add(MyListener9);
        myActions.Add(MyListener10);
        myActions.Add(MyListener11);
        myActions.Add(MyListener12);
        myActions.Add(MyListener13);
        myActions.Add(MyListener14);
        myActions.Add(Manual_7);
        myActions.Add(Manual_8);
        myActions.Add(Manual_9);
        myActions.Add(Manual_10);
        myActions.Add(Manual_11);
        myActions.Add(Next);

        //添加监听
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(myActions[i]);
        }

        //本地文件存储
        DS = new DataStore();

        //用本地文件存储读取最高分
        PubStaVar.highest = DS.LoadFile(Application.persistentDataPath, "Highest.txt");

        //读取血能
        manualNum = DS.LoadManual(Application.persistentDataPath, "Manual.txt");
        //首次使用,设置血能
        if (manualNum < 0)
            manualNum = 50;
        //读取一次性药物
        One_0 = (int)DS.LoadFile(Application.persistentDataPath, "One_0.txt");
        // LoadFile gives 0 when the file is missing, which is read as the item still being
        // available.
        if (One_0 == 0)
        { One_0 = 1; }

        One_1 = (int)DS.LoadFile(Application.persistentDataPath, "One_1.txt");
        if (One_1 == 0)
        { One_1 = 1; }
        // Items bought in an earlier session are greyed at launch, matching what ForManual does at
        // purchase time.
        if (One_0 == 2)
        { buttons[7].GetComponent<Image>().color = Color.grey; }
        if (One_1 == 2)
        { buttons[8].GetComponent<Image>().color = Color.grey; }

        hortationTime = (int)DS.LoadFile(Application.persistentDataPath, "HortationTime.txt");

        LastTime = DS.LoadTime(Application.persistentDataPath, "Time.txt");
        System.DateTime now = System.DateTime.Now;
        // Offline refill: every full 1800 s since the last save, including the saved partial
        // timer, grants 10 energy, with the grant itself capped at 50. Example: 4000 s away with
        // hortationTime 200 gives 4200 / 1800 = 2, so +20, and the new timer is 4200 % 1800 = 600.
        System.TimeSpan ts = now.ToLocalTime() - LastTime;
        //赠送血能页
        if (((int)ts.TotalSeconds + hortationTime) /1800 * 10 > 50)
        { manualNum += 50; }
        else
        { manualNum += (((int)(System.DateTime.Now.ToLocalTime() - LastTime).TotalSeconds + hortationTime) / 1800) * 10; }
        //重新保存计时器(在血能消耗计时器页)
        hortationTime = ((int)(System.DateTime.Now.ToLocalTime() - LastTime).TotalSeconds + hortationTime) % 1800;
    }
    
    void Start ()
    {
        Speed_Y = 5f;//上升速度
        Cross_num = 2;  //设置场上横杆最初个数
        // Opens the AndroidTools gate so the first purchase can reach the Java side; isOk likewise
        // allows the first credit.
        AndroidTools.isPay = true;
        isOk = true;
    }
    //切到后台时保存,被系统关闭也不丢数据
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // These are the same six files as in the exit-confirm handler; Time.txt holds the
            // moment Awake subtracts from now for the offline refill.
            DS.CreateFile(Application.persistentDataPath, "Highest.txt", PubStaVar.highest.ToString());
            DS.CreateFile(Application.persistentDataPath, "Manual.txt", manualNum.ToString());
            DS.CreateFile(Application.persistentDataPath, "HortationTime.txt", hortationTime.ToString());
            DS.CreateFile(Application.persistentDataPath, "Time.txt", System.DateTime.Now.ToLocalTime().ToString());
            DS.CreateFile(Application.persistentDataPath, "One_0.txt", One_0.ToString());
            DS.CreateFile(Application.persistentDataPath, "One_1.txt", One_1.ToString());
        }
    }
	//Update每帧函数只用来不断弹出游戏结束界面和实例化横杆并判断是否游戏结束
	void Update ()
    {
        // The Android back key takes the same path as the on-screen back button.
        if (Input.GetKeyDown(KeyCode.Escape))//手机返回键
        {
            Exit();
        }

        GameOver();//判断游戏结束
        ForJia();//控制加血

        PayOk();//计时器

        // Texts are rewritten every frame. The refill countdown at the end shows 1800 -
        // hortationTime as minutes and seconds; for example, hortationTime 600 leaves 1200 s,
        // shown as 20分0秒.
        manualT.text = manualNum.ToString();//刷新血能界面
        //分数显示
        Grade.text = PubStaVar.Score.ToString();
        highest_Over.text = PubStaVar.highest.ToString();
        highest_Start.text = PubStaVar.highest.ToString();
        Grade_over.text = PubStaVar.Score.ToString();
        //血能消耗计时器计算调用
        Hortation.text = ((1800 - hortationTime)/60).ToString()+"分"+((1800 - hortationTime)%60).ToString()+"秒";
	}

    private void GameOver()
    {
        //用来时刻显示弹出游戏结束界面
        //游戏时间计数
        gameTime += Time.deltaTime;
        // Frame times accumulate into whole-second ticks of the refill timer.
        if (gameTime >= 1f)//每隔一秒执行一次
        {
            hortationTime += 1;
            gameTime = 0f;
        }
        //血能计时器
        if (hortationTime >= 1800)//30分钟计时器
        {
            // The online refill only adds while energy is below 50, unlike the offline grant in
            // Awake, which adds regardless of the current amount.
            hortationTime = 0;
            if (manualNum < 50) { manualNum += 10; }//增加血能
        }
        //判断游戏是否结束
        if (PubStaVar.isOver)
        {
            // This runs every frame while the game is over, so highest follows the final score; it
            // reaches disk only on pause or exit.
            isStart = false;
            //游戏结束跳转到游戏结束界面
            OverT.SetActive(true);
            //把背景按钮关掉
            BJ_Button.SetActive(false);
            //保存最高分
            if(PubStaVar.Score>PubStaVar.highest)
            {
                PubStaVar.highest = PubStaVar.Score;
            }
        }
        else
        {
            //判断是否需要加横杆
            if (PubStaVar.Score % 100 == 0 && PubStaVar.Score > 10 && isZeng == true && Cross_num < 6)
            {
                // Each multiple of 100 adds one cross, up to 6. isZeng is cleared so the same
                // score adds only once and is re-armed once the score moves on. Example: reaching
                // 100 raises 2 to 3, 110 re-arms, and 200 raises it to 4.
                Cross_num++;
                isZeng = false;
            }
            if (PubStaVar.Score % 100 != 0)
                isZeng = true;
        }

        //用来循环实例化横杆
        if (PubStaVar.isDestroy == true)
        {
            //销毁横杆
            for (int i = 0; i < CrossL.Count; i++)
            {
                Destroy(CrossL[i]);
            }
            // The destroy and spawn branches are exclusive, so a wall hit that sets both flags
            // removes the old crosses in one frame and spawns the new set in the next.
            PubStaVar.isDestroy = false;
            CrossL.Clear();
        }
        else if (PubStaVar.isInstantiate == true)
        {//循环实例化横杆
            for (int i = 0; i < Cross_num; i++)
            {
                cross_pos_y = Rand_Y();
                // The template itself is moved and rescaled, then cloned, so each clone takes that
                // position and the y scale that flips it for its side.
                Cross.transform.position = new Vector3(PubStaVar.Cross_pos_x, cross_pos_y, 0f);
                Cross.transform.localScale = new Vector3(1f, PubStaVar.cross_sca_y, 1f);
                    GameObject newCross = Instantiate(Cross, Cross.transform.position,Cross.transform.rotation) as GameObject;
                    newCross.transform.parent = CrossS.transform;
                    CrossL.Add(newCross);
            }
            PubStaVar.isInstantiate = false;
            // Clearing the used heights lets the next batch choose from all six slots again.
            cross_y.Clear();
        }
    }
    private float Rand_Y()
    {//随机生成横杆Y轴位置
        // The int overload excludes the upper bound, so heights are the integers -2 to 3; six
        // slots for at most six crosses, so each batch can always find a free one.
        float num = UnityEngine.Random.Range(-2, 4);
        if (cross_y.Count > 0)
        {
            for (int i = 0; i < cross_y.Count; i++)
            {
                if (num == cross_y[i])
                {
                    // A taken height is retried by drawing again until an unused one comes up.
                    return Rand_Y();
                }
            }
        }
        cross_y.Add(num);
        return num;
    }

    /// <summary>
    /// 事件监听
    /// </summary>
    private void MyListener0()
    {//返回键
        Exit();
    }
    private void MyListener1()
    {//商店键
        ForShop();
        // The shop replaces whichever screen is showing: the end panel after a loss, otherwise the
        // background button.
        if (PubStaVar.isOver)
        {
            OverT.SetActive(false);
        }
        else
        {
            BJ_Button.SetActive(false);
        }
    }
    private void MyListener2()
    {//退出是否键
        DS.CreateFile(Application.persistentDataPath, "Highest.txt", PubStaVar.highest.ToString());
        DS.CreateFile(Application.persistentDataPath, "Manual.txt", manualNum.ToString());
        DS.CreateFile(Application.persistentDataPath, "HortationTime.txt", hortationTime.ToString());
        DS.CreateFile(Application.persistentDataPath, "Time.txt", System.DateTime.Now.ToLocalTime().ToString());

        DS.CreateFile(Application.persistentDataPath, "One_0.txt", One_0.ToString());
        DS.CreateFile(Application.persistentDataPath, "One_1.txt", One_1.ToString());

        Application.Quit();
    }
    private void MyListener3()
    {//退出否键
        ForExit();
    }
    private void MyListener4()
    {//提示否键
        ForPrompt();
    }
    private void MyListener5()
    {//再来一局键
        // With gravity off and drag at 100, the player stays parked at the start spot until
        // MyListener14 starts the next run.
        player.rigidbody.useGravity = false;
        player.rigidbody.drag = 100f;
        player.transform.position = new Vector3(0f, 1.65f, 0f);
        player.transform.localScale = new Vector3(1f, 1f, 1f);
        PubStaVar.Score = 0;
        PubStaVar.isOver = false;
        // isDestroy clears the crosses still on screen, and isRestart makes ForPlayer reset its
        // speed.
        PubStaVar.isDestroy = true;
        Cross_num = 2;
        startT.SetActive(true);
        OverT.SetActive(false);
        BJ_Button.SetActive(true);
        PubStaVar.isRestart = true;
    }
    private void MyListener6()
    {//商店键
        ForShop();
        if (PubStaVar.isOver)
        {
            OverT.SetActive(true);
        }
        else
        {
            BJ_Button.SetActive(true);
        }
    }
    private void MyListener7()
    {//购买键
        // Only a one-time item still marked 1 can be bought; after a credit, ForManual marks it 2.
        if (One_0 == 1)
        {
            num = 1;
            // The object name and "Jieguo" passed here name this component and its Jieguo(string)
            // handler. isPay is then closed, so Pay makes no further Java call until PayOk or a
            // failed result reopens it.
            AndroidTools.Instance.Pay("PAYCODE_01", 1, "1点血能", name, "Jieguo");
            AndroidTools.isPay = false;
        }
    }
    private void MyListener8()
    {
        if (One_1 == 1)
        {
            num = 11;
            AndroidTools.Instance.Pay("PAYCODE_02", 1, "11点血能", name, "Jieguo");
            AndroidTools.isPay = false;
        }
    }
    private void MyListener9()
    {
        // Each remaining item follows the same pattern with its own code and amount.
        num = 120;
        AndroidTools.Instance.Pay("PAYCODE_03", 1, "120点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void MyListener10()
    {
        num = 245;
        AndroidTools.Instance.Pay("PAYCODE_04", 1, "245点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void MyListener11()
    {
        num = 500;
        AndroidTools.Instance.Pay("PAYCODE_05", 1, "500点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void MyListener12()
    {
        num = 760;
        AndroidTools.Instance.Pay("PAYCODE_06", 1, "760点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void MyListener13()
    {
        num = 1025;
        AndroidTools.Instance.Pay("PAYCODE_07", 1, "1025点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Manual_7()
    {
        num = 1300;
        AndroidTools.Instance.Pay("PAYCODE_08", 1, "1300点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Manual_8()
    {
        num = 1580;
        AndroidTools.Instance.Pay("PAYCODE_09", 1, "1580点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Manual_9()
    {
        num = 2000;
        AndroidTools.Instance.Pay("PAYCODE_10", 1, "2000点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Manual_10()
    {
        num = 2700;
        AndroidTools.Instance.Pay("PAYCODE_11", 1, "2700点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Manual_11()
    {
        num = 4100;
        AndroidTools.Instance.Pay("PAYCODE_12", 1, "4100点血能", name, "Jieguo");
        AndroidTools.isPay = false;
    }
    private void Next()
    {///商店下一页
        isNext = !isNext;
        if (isNext)
        {
            NextT.text = "上一页";
            One.SetActive(false);
            Two.SetActive(true);
        }
        else
        {
            NextT.text = "下一页";
            One.SetActive(true);
            Two.SetActive(false);
        }
    }
    private void MyListener14()
    {//开始游戏
        // Starting costs 10 energy and needs the start panel shown and no finished game. Once
        // running, each tap sets an upward speed instead; with too little energy, the prompt
        // opens.
        if ((isStart == false) && (manualNum - 10 >= 0) && PubStaVar.isOver == false && startT.activeSelf == true)//游戏未开始
        {
            isStart = true;
            PubStaVar.isStart = true;
            manualNum -= 10;
            jia.text = "-10";
            isjia = true;
            startT.SetActive(false);
            player.rigidbody.useGravity = true;
            player.rigidbody.drag = 0;
            PubStaVar.isDestroy = false;
            PubStaVar.isPlayerMove = true;
            PubStaVar.isRestart = false;
        }
        //玩家上升
        else if (isStart == true && manualNum >= 0)
        {
            // Only the vertical velocity is replaced; the rigidbody's horizontal velocity is kept.
            player.rigidbody.velocity = new Vector2(player.rigidbody.velocity.x, Speed_Y);
        }
        //血能值不够花费弹出警告框
        else if (isStart == false && manualNum - 10 < 0 && PubStaVar.isOver == false)//游戏未开始
        {
            ForPrompt();
        }
    }
    private void Jieguo(string result)
    {
        // A result of "0" credits the amount saved in num by the last purchase handler; anything
        // else shows a failure and reopens the Pay gate at once.
        if (result == "0")
        {
            ForManual(num);
        }
        else
        {
            Success.text = "购买失败，请重试！";
            isSuccess = true;
            AndroidTools.isPay = true;
        }
    }
    private void PayOk()
    {
        paynum += Time.deltaTime;
        // paynum runs from the start of play, not from the purchase, so both gates reopen at the
        // next 10-second mark, which can come sooner than 10 s after a tap.
        if (paynum > 10)
        {
            isOk = true;
            paynum = 0f;
            AndroidTools.isPay = true;
        }
    }
    private void ForManual(int number)
    {
        if (isOk)
        {
            Success.text = "您已成功购买" + number + "点血能！";//弹出成功购买字条
            ForShop();//关闭商店界面
            jia.text = "+" + number;
            manualNum += number;
            isSuccess = true;
            // The prompt is closed as well if open, and the screen under the shop comes back as in
            // the shop close handler.
            if (PromptT.activeSelf == true)
            {
                ForPrompt();
            }
            if (!PubStaVar.isOver)
            {
                BJ_Button.SetActive(true);
            }
            else
            {
                OverT.SetActive(true);
            }
            // Amounts 1 and 11 identify the one-time items, so they are marked bought and greyed.
            if (number == 1)
            {
                One_0 = 2;
                buttons[7].GetComponent<Image>().color = Color.grey;
            }
            if (number == 11)
            {
                One_1 = 2;
                buttons[8].GetComponent<Image>().color = Color.grey;
            }
            isOk = false;
        }
    }
    private void Exit()
    {
        // Back closes the topmost layer first: the shop, then the low-energy prompt; otherwise it
        // records the best score and toggles the exit dialog.
        if (storeT.activeSelf == true)
        {
            if(PubStaVar.isOver)
            {
                OverT.SetActive(true);
            }
            else
            {
                BJ_Button.SetActive(true);
            }
            ForShop();
        }
        else if (PromptT.activeSelf == true)
        {
            ForPrompt();
        }
        else
        {
            if (PubStaVar.Score > PubStaVar.highest)//保存最高分
            {
                PubStaVar.highest = PubStaVar.Score;
            }
            ForExit();
        }
    }
    private void ForPrompt()
    {//提示购买界面
        // The bool mirrors the panel and each call flips it, so one method both opens and closes;
        // ForExit and ForShop work the same way.
        isPrompt = !isPrompt;
        PromptT.SetActive(isPrompt);
        if (PromptT.activeSelf == true)
        {
            // Opening the prompt also shows a short notice in the jia text, which ForJia clears
            // after 1.5 s.
            jia.text = "血能不足";
            isjia = true;
        }
    }
    private void ForJia()
    {//加血字消失方法
        if (isjia)
        {
            jiaNum += Time.deltaTime;
            // Each notice disappears 1.5 s after its timer started; raising a new notice during
            // that time does not restart the timer.
            if (jiaNum >= 1.5f)
            {
                jiaNum = 0;
                isjia = false;
                jia.text = string.Empty;
            }
        }
        if (isSuccess)
        {
            miao += Time.deltaTime;
            if (miao >= 1.5f)
            {
                miao = 0;
                isSuccess = false;
                Success.text = string.Empty;
                jia.text = string.Empty;
            }
        }
    }
    private void ForExit()
    {//退出界面
        isExit = !isExit;
        ExitT.SetActive(isExit);
        // The exit dialog hides the end panel or the background button, and closing it brings that
        // one back.
        if (isExit)
        {
            if (PubStaVar.isOver)
            {
                OverT.SetActive(false);
            }
            else
            {
                BJ_Button.SetActive(false);
            }
        }
        else
        {
            if (PubStaVar.isOver)
            {
                OverT.SetActive(true);
            }
            else
            {
                BJ_Button.SetActive(true);
            }
        }
    }
    private void ForShop()
    {//商店界面
        isShop = !isShop;
        storeT.SetActive(isShop);
    }
}
