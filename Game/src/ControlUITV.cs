/*
 * Moves a highlight cursor over a grid of TVBtn buttons using joystick axes, arrow keys and
 * confirm and back keys, for menus driven without touch. refresh lays the flat buttons array into
 * a 2D grid row by row, selects the button at (nowY, nowX), and sets targets for two optional
 * sliders that Update then animates. The Judge methods move the cursor inside the grid, wrap it to
 * the other end or the next row, or hand input to a neighbouring ControlUITV. The handover goes
 * through MainMenu.ChangeTVControl and disables this component. While a MainMenu exists, only the
 * controller it names as controlTV reacts to input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TV 用户控制界面;
/// 并完成 不可交互按钮的跳转
/// </summary>
public class ControlUITV : MonoBehaviour 
{
    // 主界面控制类
    public MainMenu main;
    // 返回按钮
    public GameObject backBtn;
    // 按钮列表
    public TVBtn[] buttons;
    // x方向按钮数量
    public int XCount;
    // y方向按钮数量
    public int YCount;
    // 二维化的  按钮列表
    private TVBtn[,] buttons2v;
    // 现在存储的  x值
    private int nowX;
    // 现在存储的  y值
    private int nowY;
    // 指定先调用的按钮的  x值
    public int XInit;
    // 指定先调用的按钮的  y值
    public int YInit;
    // 现在的按钮
    public TVBtn nowBtn;
    // 显示的标签
    public UILabel label;
    // 间隔时间
    private float timeCounting;
    // 显示滑动杆
    public UISlider dragSlider;
    // level 页面标记滑动的"条"
    public UISlider barSlider;
    // 目标按钮的数值
    private float targetPos;
    // 成就目标数值
    public float targetPos2;
    // 移动方向
    private MoveDirection dragDir;
    // 上下方向键的值跟随左右自动调整
    public bool leftrightequalupdown;
    // 横排到头时跳转到相邻行
    public bool isCanJudgeNextrow;
    // 合并完版本后选择主菜单交互
    public bool isMainMeunBtnControlTv;

    ///////////////////////////////////////////////////////
    /// 關閉按鈕 ///

    public bool canHideCloseBtn;


    // 摇杆方向输入的间隔时间
    private float TimeTrigger = 0.4f;
    // Bar条 滑动速度
    float speedPerSec = 1.0f;
    // Bar条 滑动速度的倍率
    public float speedMultiply = 1.5f;
    public string log = string.Empty;
    public bool comboKey = true;
    /// Other control///
    public ControlUITV upControl;//上个控制类..
    public ControlUITV dowmControl;//下个控制类...
    public ControlUITV leftControl;//左个控制类...
    public ControlUITV rightControl;//右个控制类...

    /// <summary>
    /// Looks up the scene object named MainMenu, so any main assigned in the inspector is replaced
    /// when that object exists. With no such object, main keeps its assigned value, and Update
    /// takes input whatever controlTV holds.
    /// </summary>
    private void Awake() {
        if (GameObject.Find("MainMenu")) {
            main = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        }
    }
    void Start() {
        // Only the close button's images are hidden, and only when touch buttons are off. The
        // object stays active, so the back key still reaches it in Update.
        if (!GameManager.showFightTouchButtons && canHideCloseBtn) {
            HideCloseBtn();
        }
    }
    /// <summary>
    /// 脚本开启时 重置光标位置并刷新
    /// </summary>
    public void OnEnable() {
        // With no button selected yet, the bar slider starts from zero and the cursor goes to
        // (XInit, YInit). Later enables keep both, unless the cursor was left on the back button,
        // in which case it returns to (XInit, YInit).
        if (barSlider && nowBtn == null) { // 當剛開啟本類 並且未選中btn 時 
            barSlider.value = 0;// 填滿值設為 0 
        }
        if (nowBtn == null) {//當剛開啟本類 並且未選中btn 時 
            nowX = XInit;
            nowY = YInit;
        } else if (backBtn != null && nowBtn == backBtn.GetComponent<TVBtn>()) {
            nowX = XInit;
            nowY = YInit;
        }
        // The grid is rebuilt on every enable, so changes made to buttons while disabled take
        // effect here.
        refresh();
    }
    /// <summary>
    /// 刷新按钮显示
    /// </summary>
    public void refresh() {
        // Deselects the old button before the grid is rebuilt, because the cell at (nowY, nowX)
        // may now hold a different one.
        if (nowBtn) {
            nowBtn.Choose(false);
        }
        // Cells are filled row by row with index = row * XCount + column. With XCount 4, 10
        // buttons and 3 rows, row 2 takes indexes 8 and 9, and its cells for 10 and 11 stay null;
        // the Judge methods skip null cells.
        buttons2v = new TVBtn[YCount, XCount];
        for (int i = 0; i < YCount; i++) {
            for (int j = 0; j < XCount; j++) {
                if (i * XCount + j < buttons.Length)
                    buttons2v[i, j] = buttons[i * XCount + j];
            }
        }
        // nowY and nowX must lie inside YCount by XCount here, or the index throws.
        nowBtn = buttons2v[nowY, nowX];
        if (nowBtn) {
            nowBtn.Choose(true);
        }

        //Bar条判断
        if (dragSlider && nowBtn) {
            // The drag slider is reset to zero so that Update animates it up to the level button's
            // sliderv.
            targetPos = nowBtn.GetComponent<levelButton>().sliderv;
            dragSlider.value = 0;
        }
        // 滚动条判断(当前为  成就 Or 当前为  Bonus) 选择指定值
        if (barSlider && nowBtn && nowBtn.transform.parent.GetComponent<AchievementUI>()) { // 如果为 成就的话...
            targetPos2 = nowBtn.transform.parent.GetComponent<AchievementUI>().currentValue;
        } else if (barSlider && nowBtn && nowBtn.transform.parent.GetComponent<MissionUI>()) {// 如果为 Bonus的话..
            targetPos2 = nowBtn.transform.parent.GetComponent<MissionUI>().currentValue;
        } else if (barSlider && nowBtn && nowBtn.transform.GetComponent<WeaponShop>()) {
            targetPos2 = nowBtn.transform.GetComponent<WeaponShop>().currentValue;
        } else if (barSlider && nowBtn && nowBtn.transform.GetComponent<ChapterBtn>()) {
            targetPos2 = nowBtn.transform.GetComponent<ChapterBtn>().currentValue;
        }
    }

    /// <summary>
    /// 指定按钮的   横坐标/竖坐标  数值
    /// </summary>
    /// <param name="y"></param>
    /// <param name="x"></param>
    public void setPos(int y, int x) {
        // The row comes first in the arguments, matching the [row, column] order of buttons2v.
        nowY = y;
        nowX = x;
        refresh();
    }
    /// <summary>
    /// Sizes the grid for btnSize buttons with at most XC per row, rounding the row count up. With
    /// btnSize 10 and XC 4, YCount is 10 / 4 = 2 plus 1 for the remainder, giving 3 rows. With
    /// btnSize 3 and XC 4 the grid is one row of 3.
    /// </summary>
    public void refreshButtonsTable(TVBtn[] btns, int btnSize, int XC, int YC, int IX, int IY) {
        buttons = btns;
        if (btnSize <= XC) {
            this.XCount = btnSize;
            this.YCount = 1;
        } else {
            this.XCount = XC;
            this.YCount = btnSize / XC;
            if (btnSize % XC > 0)
                this.YCount += 1;
        }
        // 在可穿透循环范围内..
        if (IX < this.XCount && IY < this.YCount) {
            XInit = IX;
            YInit = IY;
            nowX = XInit;
            nowY = YInit;
        } else {
            // When (IX, IY) falls outside the grid, rows are searched from IY downward and columns
            // from IX downward for the first cell inside it. In a 4 by 3 grid, IX 5 and IY 1 first
            // fits at column 3, row 1. If IX or IY is negative, no cell is tried: the cursor goes
            // to (0, 0) and XInit and YInit keep their old values.
            bool init = false;
            for (int i = IY; i >= 0; i--) {
                for (int j = IX; j >= 0; j--) {
                    if (j < this.XCount && i < this.YCount) {
                        init = true;
                        XInit = j;
                        YInit = i;
                        nowX = j;
                        nowY = i;
                        break;
                    }
                }
                if (init)
                    break;
            }
            // 默认情况下 初始位置为 第一行 第一个
            if (!init) {
                nowX = 0;
                nowY = 0;
            }
        }
        refresh();
    }

    void Update() {

        // 停止接收输入时不做处理
        if (GameManager.StopReciving)
            return;

        // 判断是否按了返回按键
        if (GameManager.InputGetKeyEvent(KeyCode.JoystickButton1) || GameManager.InputGetKeyEvent(KeyCode.Escape)) {
            // Only the controller that holds the remote forwards it.
            if (backBtn && backBtn.activeSelf && (!main || main.controlTV == this)) {
                // Joystick button 1 and Escape both act as back, and the press reaches the back
                // button as an OnClick message.
                backBtn.SendMessage("OnClick");
            }
        }
        /// 仅当  main实例化 且 当前控制类 不为本脚本时 退出  Update操作
        if (main && main.controlTV != this) {
            return;
        }

        // 当前菜单带有  显示滑动杆时  "主显示条", 操控时  与 菜单切换的交互动画
        if (dragSlider && !GameManager.showFightTouchButtons) {
            // The drag slider moves at a fixed 0.2 per second toward targetPos and stops once
            // within 0.002 of it, since both values are scaled by 1000 before comparing. A full
            // sweep from 0 to 1 therefore takes about five seconds.
            if (Mathf.Abs(targetPos * 1000 - dragSlider.value * 1000) > 2) {
                if (dragSlider.value > targetPos) {
                    dragSlider.value -= 0.2f * Time.deltaTime;
                } else {
                    dragSlider.value += 0.2f * Time.deltaTime;
                }
            }
        }
        // level选关界面 右侧的Bar条 移动到目标值
        if (barSlider && !GameManager.showFightTouchButtons) {
            // The bar moves only while it is still short of targetPos2 in the direction chosen at
            // the last cursor move. Once it reaches or passes the target, the else branch sets it
            // exactly, which removes any overshoot from a long frame.
            if ((dragDir == MoveDirection.DOWN && barSlider.value < targetPos2) || (dragDir == MoveDirection.UP && barSlider.value > targetPos2)) {
                if (barSlider.value > targetPos2) {
                    barSlider.value -= speedPerSec * Time.deltaTime;
                } else {
                    barSlider.value += speedPerSec * Time.deltaTime;
                }
            } else {
                barSlider.value = targetPos2;
            }
        }


        // 摇杆方向判断
        bool isChange = false;// 置否
        // 当现在的时间 减去 设定方向的时间的值大于 Trigger的时候,方向判断键激活数值
        if (Time.realtimeSinceStartup - timeCounting >= TimeTrigger) {

            // Axis input repeats at most once per TimeTrigger (0.4 s) of real time, because
            // timeCounting is reset only when the cursor actually moves; a stick held toward an
            // empty direction is checked every frame. Each axis past 0.2 runs its own Judge
            // method, so a diagonal can move the cursor twice in one frame, and isChange keeps the
            // result of the last call.
            if (Input.GetAxisRaw("Axis 2") > 0.2f) {
                isChange = JudgeUp();
            }
            if (Input.GetAxisRaw("Axis 2") < -0.2f) {
                isChange = JudgeDown();
            }
            // 摇杆验证
            if (Input.GetAxisRaw("Axis 1") < -0.2f) {
                isChange = JudgeLeft();
            }
            if (Input.GetAxisRaw("Axis 1") > 0.2f) {
                isChange = JudgeRight();
            }

        }
        // Arrow keys are read only when the stick has not moved the cursor this frame. With
        // leftrightequalupdown set, Up also runs JudgeLeft and Down also runs JudgeRight, each
        // after the vertical move.
        if (!isChange) {// 键盘验证
            if (GameManager.InputGetKeyEvent(KeyCode.UpArrow)) {
                isChange = JudgeUp();
            }
            if (GameManager.InputGetKeyEvent(KeyCode.DownArrow)) {
                isChange = JudgeDown();
            }
            if (GameManager.InputGetKeyEvent(KeyCode.LeftArrow) || (leftrightequalupdown ? GameManager.InputGetKeyEvent(KeyCode.UpArrow) : false)) {
                isChange = JudgeLeft();
            }
            if (GameManager.InputGetKeyEvent(KeyCode.RightArrow) || (leftrightequalupdown ? GameManager.InputGetKeyEvent(KeyCode.DownArrow) : false)) {
                isChange = JudgeRight();
            }
        }


        // 当搜索到了指定存在的按钮时, 做出两个相应
        if (buttons2v[nowY, nowX]) {
            // The cursor cell becomes nowBtn only when it holds a button. Otherwise there is no
            // selection change and no confirm this frame.
            if (isChange) {
                // Deselect, switch and select must run in this order so that only one button shows
                // the highlight.
                nowBtn.Choose(false);// 当指定按钮为   lastBtn  中间转换 
                nowBtn = buttons2v[nowY, nowX]; // 指定为  nowBtn
                nowBtn.Choose(true); // 焦点设置为 true 
                timeCounting = Time.realtimeSinceStartup;// 记录一下时间
                // level选关界面 Bar显示条 指定数值
                if (dragSlider && nowBtn.GetComponent<levelButton>()) {
                    targetPos = nowBtn.GetComponent<levelButton>().sliderv;
                }
                // Bar条判断 相應的   Bar条 加載速度 與 方向
                if (barSlider) {

                    if (nowBtn.transform.parent.GetComponent<AchievementUI>()) { // 如果为 成就的话...
                        targetPos2 = nowBtn.transform.parent.GetComponent<AchievementUI>().currentValue;
                    } else if (nowBtn.transform.parent.GetComponent<MissionUI>()) {// 如果为 Bonus的话..
                        targetPos2 = nowBtn.transform.parent.GetComponent<MissionUI>().currentValue;
                    } else if (nowBtn.transform.GetComponent<WeaponShop>()) {
                        targetPos2 = nowBtn.transform.GetComponent<WeaponShop>().currentValue;
                    } else if (barSlider && nowBtn.transform.GetComponent<ChapterBtn>()) {
                        targetPos2 = nowBtn.transform.GetComponent<ChapterBtn>().currentValue;
                    }

                    // Speed is proportional to distance, so every bar move takes about 1 /
                    // speedMultiply seconds. From 0.2 to 0.8 with the default 1.5, the speed is
                    // 0.9 per second, and the bar arrives in about 0.67 s.
                    speedPerSec = Mathf.Abs(targetPos2 - barSlider.value) * speedMultiply;

                    // dragDir records which way the bar must go, so that Update can tell when it
                    // has reached or passed the target.
                    if (targetPos2 > barSlider.value) {
                        dragDir = MoveDirection.DOWN;
                    } else {
                        dragDir = MoveDirection.UP;
                    }
                }


                // 声音反馈
                if (this.name != "CreatNamePanel")
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName("buttonmove"), transform.position);
            }

            // Return, the DPAD centre key and joystick buttons 0 and 10 all confirm. The OnClick
            // message goes to every component on the selected button's object.
            if (GameManager.InputGetKeyEvent(KeyCode.Return) || GameManager.InputGetKeyEvent(GameManager.DPAD_CENTER) || GameManager.InputGetKeyEvent(KeyCode.JoystickButton0) || GameManager.InputGetKeyEvent(KeyCode.JoystickButton10)) {
                buttons2v[nowY, nowX].SendMessage("OnClick");
            }
        }
    }

    void FixedUpdate() {
    }

    #region 方向判断 左右上下

    /// <summary>
    /// 左方向
    /// </summary>
    /// <returns></returns>
    private bool JudgeLeft() {
        bool isChange = false;
        // Scans left along the current row for the nearest cell holding a button with an enabled
        // collider on an active object. Cells holding the current button itself are skipped.
        for (int i = 1; nowX - i >= 0; i++) {// out
            if (buttons2v[nowY, (nowX - i)] && buttons2v[nowY, (nowX - i)].collider.enabled && buttons2v[nowY, (nowX - i)].gameObject.activeSelf && nowBtn != buttons2v[nowY, (nowX - i)]) {
                isChange = true;
                nowX -= i;
                return isChange;
            }
        }
        // At the left end, a button with canEndToEnd wraps the cursor to the last column of the
        // same row without checking that cell. Otherwise, with isCanJudgeNextrow set, the cursor
        // moves to the last column of the row above when that cell's collider is enabled.
        if (nowBtn && nowBtn.canEndToEnd) {
            if (buttons2v.GetLength(1) - 1 >= 0) {
                nowX = buttons2v.GetLength(1) - 1;
                isChange = true;
            }
        } else {
            if (isCanJudgeNextrow && nowY - 1 >= 0 && buttons2v[nowY - 1, buttons2v.GetLength(1) - 1] && buttons2v[nowY - 1, buttons2v.GetLength(1) - 1].GetComponent<Collider>().enabled) {
                isChange = true;
                nowY = nowY - 1;
                nowX = buttons2v.GetLength(1) - 1;
            }
        }
        // When no move is possible and leftControl is set, this controller deselects its button
        // and disables itself at once. The switch to leftControl follows 0.15 s later through
        // WaitSetActive.
        if (!isChange && leftControl) { // 转移操作控制操纵
            StartCoroutine(WaitSetActive(0.15f, true, leftControl));
            nowBtn.Choose(false);
            this.enabled = false;
        }
        return isChange;
    }
    /// <summary>
    /// 右方向
    /// </summary>
    /// <returns></returns>
    private bool JudgeRight() {
        bool isChange = false;
        // Mirrors JudgeLeft: the nearest usable cell to the right, then a wrap to column 0, or,
        // with isCanJudgeNextrow set, to column 0 of the next row.
        for (int i = 1; nowX + i < buttons2v.GetLength(1); i++) {// out
            if (buttons2v[nowY, (nowX + i)] && buttons2v[nowY, (nowX + i)].collider.enabled && buttons2v[nowY, (nowX + i)].gameObject.activeSelf && nowBtn != buttons2v[nowY, (nowX + i)]) {
                isChange = true;
                nowX += i;
                return isChange;
            }
        }
        if (nowBtn && nowBtn.canEndToEnd) {
            isChange = true;
            nowX = 0;
        } else {
            if (isCanJudgeNextrow && nowY + 1 < buttons2v.GetLength(0) && buttons2v[nowY + 1, 0] && buttons2v[nowY + 1, 0].GetComponent<Collider>().enabled) {
                isChange = true;
                nowY = nowY + 1;
                nowX = 0;
            }
        }
        if (!isChange && rightControl) { // 转移操作控制操纵
            StartCoroutine(WaitSetActive(0.15f, true, rightControl));
            nowBtn.Choose(false);
            this.enabled = false;
        }
        return isChange;
    }
    /// <summary>
    /// 上方向
    /// </summary>
    /// <returns></returns>
    private bool JudgeUp() {
        bool isChange = false;
        // Scans straight up the current column for the nearest usable button. Unlike the
        // horizontal scans, it does not skip the current button.
        for (int i = 1; nowY - i >= 0; i++) {
            if (buttons2v[nowY - i, nowX] && buttons2v[nowY - i, nowX].collider.enabled && buttons2v[nowY - i, nowX].gameObject.activeSelf) {
                isChange = true;
                nowY -= i;
                break;
            }
        }
        if (!isChange) {
            // When nothing lies straight above, a main-menu grid takes the nearest row above with
            // any enabled collider, and the leftmost such column in it. This fallback does not
            // check whether the object is active.
            if (isMainMeunBtnControlTv) {
                for (int i = 1; nowY - i >= 0; i++) {
                    for (int j = 0; j < buttons2v.GetLength(1); j++) {
                        if (buttons2v[nowY - i, j] && buttons2v[nowY - i, j].collider.enabled) {
                            nowY -= i;
                            nowX = j;
                            isChange = true;
                            return isChange;
                        }
                    }
                }
            }

            // Control passes to upControl only when neither search found a button.
            if (upControl) { // 转移操作控制操纵
                StartCoroutine(WaitSetActive(0.15f, true, upControl));
                nowBtn.Choose(false);
                this.enabled = false;
            }
        }
        return isChange;
    }
    /// <summary>
    /// 下方向
    /// </summary>
    /// <returns></returns>
    private bool JudgeDown() {
        bool isChange = false;
        for (int i = 1; nowY + i < buttons2v.GetLength(0); i++) {

            // For a main-menu grid whose current button is named normalBtn, any downward press
            // with a row below jumps straight to row 1, column 6.
            if (isMainMeunBtnControlTv && nowBtn.gameObject.name == "normalBtn") {
                nowY = 1;
                nowX = 6;
                return true;
            }

            // Otherwise the scan runs down the column as in JudgeUp, and the handover to
            // dowmControl follows if nothing is found.
            if (buttons2v[nowY + i, nowX] && buttons2v[nowY + i, nowX].collider.enabled && buttons2v[nowY + i, nowX].gameObject.activeSelf) {
                isChange = true;
                nowY += i;
                break;
            }
        }
        if (!isChange && dowmControl) {
            // 转移操作控制操纵
            StartCoroutine(WaitSetActive(0.15f, true, dowmControl));
            nowBtn.Choose(false);
            this.enabled = false;
        }
        return isChange;
    }
    #endregion

    /// <summary>
    /// 隐藏关闭按钮的显示
    /// </summary>
    private void HideCloseBtn() {
        // Only the sprites are disabled and the choose child deactivated, so the back button still
        // receives OnClick.
        if (backBtn) {// 查看  backbtn gameobject 去除所有的 UIsprite挂载
            UISprite[] sprites = backBtn.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites) {
                sprite.enabled = false;
            }
        }
        // 查看  backbtn gameobject里面包含   choose 去除Active
        if (backBtn && backBtn.transform.FindChild("choose")) {
            backBtn.transform.FindChild("choose").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 延时后 将操作控制转移给指定的控制类
    /// </summary>
    private IEnumerator WaitSetActive(float timelength, bool isactive, ControlUITV co) {
        // The delay runs on this component, which the caller has just disabled. A coroutine keeps
        // running on a disabled MonoBehaviour as long as its object stays active.
        yield return new WaitForSeconds(timelength);
        if (main != null) {
            main.ChangeTVControl(co.gameObject);
        } else {
            print("main为空!!!!!");
        }
    }

    /// <summary>
    /// Points the cursor at tbn without highlighting it. Only the previous button is deselected,
    /// and the highlight comes from the next refresh or move. If tbn is absent nothing changes, and
    /// if it occurs more than once the last match wins. The grid is built here first when refresh
    /// has not run yet.
    /// </summary>
    public void SetDefultBtn(TVBtn tbn) {
        if (this.buttons2v == null || this.buttons2v.GetLength(0) == 0) {
            this.buttons2v = new TVBtn[YCount, XCount];
            for (int i = 0; i < YCount; i++) {
                for (int j = 0; j < XCount; j++) {
                    this.buttons2v[i, j] = this.buttons[i * XCount + j];
                }
            }
        }

        for (int i = 0; i < this.buttons2v.GetLength(0); i++) {
            for (int j = 0; j < this.buttons2v.GetLength(1); j++) {
                if (this.buttons2v[i, j] == tbn) {
                    this.nowY = i;
                    this.nowX = j;
                    if (this.nowBtn != null) {
                        this.nowBtn.Choose(false);
                    }
                    this.nowBtn = tbn;
                }
            }
        }
    }
}
