/*
 * Chooses which page of the level map to show and where the ControlUITV on the same object places
 * its cursor. Each page holds 20 levels, 7 per row, so level n sits on page (n - 1) / 20, row (n -
 * 1) % 20 / 7, column (n - 1) % 20 % 7. OnEnable takes the level from save data or from the last
 * played level, and updateInfo shows that page and loads its buttons into the controller.
 */
using UnityEngine;
using System.Collections;

public class LevelUpDown : MonoBehaviour {

    public MainMenu main; 
    public GameObject[] biglevels;// 四个大页面
    public Transform[] buttonsFather;// 四个大载体
    public int levelindex = 0;// 关卡索引
    ControlUITV controlTv;
    int limit = 0;// 倒序 现在的索引
    void Awake(){
        controlTv = GetComponent<ControlUITV>();
    }
    void OnEnable(){
        // Clamping at 100 keeps the page index at most (100 - 1) / 20 = 4.
        if (GameManager.currentLevel > 100) {
            GameManager.currentLevel = 100;
        }
        limit = Global.savedata.getLevellimit() ;
        if (GameManager.backtype == BackToMainType.CHOOSELEVEL) {
            limit = GameManager.currentLevel;
            levelindex = (limit-1) / 20;
        } else if (GameManager.backtype == BackToMainType.BATTLEREADY) {
            levelindex = (limit-1) / 20;
        }
        // For level 35, (35 - 1) % 20 = 14, which gives row 2, column 0 on page 1.
        controlTv.setPos((limit-1) % 20 / 7, (limit-1) % 20 % 7);
        StartCoroutine(updateInfo(0.0f));
    }
    void Start(){}

    #region 恢复上次的光标位置
    /// <summary>
    /// 这个方法用于 至 恢复上次拿到的光标位置.
    /// </summary>
    public void UselastPos() {
        limit = GameManager.currentLevel;
        levelindex = (limit - 1) / 20;
        StartCoroutine(updateInfo(0.0f));
    }
    #endregion

    private IEnumerator updateInfo(float t) {
        yield return new WaitForSeconds(t);

        for(int i=0; i<biglevels.Length; i++){
            if (i == levelindex){
                biglevels[levelindex].SetActive(true);
            } else {
                biglevels[i].SetActive(false);
            }
        }

        // Pages before the level's own page put the cursor on the first button, and later pages
        // leave the cursor where it was.
        if (levelindex < (limit - 1) / 20) {
            controlTv.setPos(0, 0);
        } else if (levelindex == (limit - 1) / 20) {
            levelindex = (limit - 1) / 20;
            controlTv.setPos((limit - 1) % 20 / 7, (limit - 1) % 20 % 7);
        }
        if(levelindex > 3){
            levelindex = 4;
        }



        // The controller's buttons are replaced after setPos, so the final refresh lays out this
        // page's children at the position just set.
        TVBtn[] buttons = new TVBtn[buttonsFather[levelindex].childCount];
        int j = 0;
        foreach(Transform child in buttonsFather[levelindex].transform){
            buttons[j] = child.GetComponent<TVBtn>();
            j++;
        }
        controlTv.buttons = buttons;
        controlTv.refresh();

        // With backtype reset, the next enable keeps levelindex and takes only the saved limit.
        GameManager.backtype = BackToMainType.NONE;
    }

}
