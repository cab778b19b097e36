/*
 * Runs one level. A coroutine swaps the clock sprite every four seconds and adds 4 to timeCount,
 * and it loads the lose scene once timeCount reaches timeGame. At start, one random boiler and a
 * different random stove are shown. PlayerController opens a puzzle through ShowPuzzle, and
 * PuzzleResolve adds its money. Once totalPuzzles are solved, the leftover time is added as a
 * bonus, the level and score are saved to PlayerPrefs, and the win scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Nivel1Controller : MonoBehaviour
{
    public GameObject pnl_Menu, pnl_SureMenu;
    public GameObject pnl_Puzzle;
    public GameObject[] pnl_Boiler;
    public GameObject[] pnl_Estufas;
    public Sprite[] pnl_Time;
    public Text txt_score;
    public int totalPuzzles = 2;
    public int puzzleMoney = 500;
    public int timeGame;
    public int bonusTime = 100;
    public Image spt_time;
    private GameObject puzzleGO;
    private bool show;
    private int boilerIndex,estufaIndex;
    private int cont;
    private int timeCount;
    private int puzzlesResolve;
    private int score;
    public string loseScene = "04Lose";
    public string winScene = "03Win";
    void Start()
    {
        // show starts true, so the GoToMenuSure call below flips it to false and hides the confirm
        // panel; Continue hides the menu and resets timeScale to 1.
        show = true;
        cont = 0;
        timeCount = 0;
        score = 0;
        puzzlesResolve = 0;
        txt_score.text = "0";
        Continue();
        GoToMenuSure();
        HideObjects();
        ShowRandomObjects();
        StartCoroutine(StartTime());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the clock stops while Pause holds timeScale at 0. With
    /// timeGame 60 the loop runs 15 times, about 60 seconds. Because it is a do-while, it runs at
    /// least once even if timeGame is 0.
    /// </summary>
    IEnumerator StartTime() {
        do {
            spt_time.sprite = pnl_Time[cont];
            cont++;
            if(cont >= pnl_Time.Length){
                cont = 0;
            }
            timeCount += 4;
            Debug.LogWarning("Time: "+cont);
            yield return new WaitForSeconds(4);
        } while (timeCount < timeGame);
             Debug.LogWarning("GameOver");
             NextScene(loseScene);
        yield return null;
    }
    /// <summary>
    /// puzzleGO must already be set by ShowPuzzle; this hides the solved puzzle and closes the
    /// puzzle panel.
    /// </summary>
    public void PuzzleResolve() {
        puzzleGO.SetActive(false);
        puzzlesResolve++;
        AddMoney(puzzleMoney);
        HidePuzzle();
        if(puzzlesResolve >= totalPuzzles) {
            CheckTimeToScore();
            PlayerPrefs.SetInt("Nivel",1);
            PlayerPrefs.SetInt("Score",score);
            NextScene(winScene);
        }
    }
    /// <summary>
    /// Example: timeGame 60, timeCount 20 and bonusTime 100 add (60-20)*100 = 4000.
    /// </summary>
    private void CheckTimeToScore() {
        AddMoney((timeGame - timeCount)*bonusTime);
    }
    private void AddMoney(int money) {
        score += money;
        txt_score.text = score.ToString();
    }
    private void HideObjects() {
        for(int i=0; i<pnl_Boiler.Length; i++){
            pnl_Boiler[i].SetActive(false);
        }
        for(int i = 0; i<pnl_Estufas.Length;i++){
            pnl_Estufas[i].SetActive(false);
        }
    }
    private void ShowRandomObjects() {
        // The integer Random.Range excludes its upper bound, so indices are 0 to 4; both arrays
        // need at least five elements, and the loop keeps the two indices different.
        boilerIndex = Random.Range(0,5);
      do{
          estufaIndex = Random.Range(0,5);
      }while(boilerIndex == estufaIndex);
        pnl_Boiler[boilerIndex].SetActive(true);
        pnl_Estufas[estufaIndex].SetActive(true);
    }

    public void Pause() {
        Time.timeScale = 0;
        pnl_Menu.SetActive(true);
    }
 public void Continue() {
    pnl_Menu.SetActive(false);
    Time.timeScale = 1;
 }
 public void GoToMenuSure() {
     show = !show;
     pnl_SureMenu.SetActive(show);
 }
 public void NextScene(string _scene) {
     SceneManager.LoadScene(_scene);
 }

 public void ShowPuzzle(GameObject _puzzle) {
      puzzleGO = _puzzle;
     pnl_Puzzle.SetActive(true);
 }

 public void HidePuzzle() {
     pnl_Puzzle.SetActive(false);
 }


}
