/*
 * Shows the saved score counting up. It enables the Next button once a name is typed and merges
 * that name and score into the top six ranking saved in PlayerPrefs. NextLevel then moves on by
 * the saved level number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
public class WinController : MonoBehaviour
{
    public Text Txt_score;
    public string nivel2 = "01Nivel2";
    public string nivel3 = "01Nivel3";
    public string ranking = "05Ranking";
    public float seg = 0.3f;
    public Button btn_next;
    public InputField inp_name;
    Dictionary<int, string> rankingDic; 
    Dictionary<int, int> rankingScoreDic; 
    Dictionary<int, string> rankingNameDic; 
    private int score;
    private int cont;
    void Start()
    {
        btn_next.interactable = false;
        StartCoroutine(ScoreDelay());
    }

    /// <summary>
    /// The display steps by 10 and stops at the largest multiple of 10 not above score. Example:
    /// score 25 shows 0, 10 and 20, and never 25.
    /// </summary>
    IEnumerator ScoreDelay() {
        cont = 0;
        score = PlayerPrefs.GetInt("Score",0);
        for(int i=0; i<=score;i+=10) {
            Txt_score.text = cont.ToString();
            cont+=10;
            yield return new WaitForSeconds(seg);
        }
        yield return null;

    }

    /// <summary>
    /// Only level 1 maps to a scene here; any other saved level leaves sceneLevel empty.
    /// </summary>
    public void NextLevel() {
        int nivel = PlayerPrefs.GetInt("Nivel",1);
        string sceneLevel = "";
        if(nivel == 1) {
            sceneLevel = ranking;
        }
        NextScene(sceneLevel);
    }

    public void ValidateName() {
        if(!string.IsNullOrEmpty(inp_name.text)) {
            btn_next.interactable = true;
            // rankingDic is rebuilt on every call, so each edit of the name re-sorts all seven
            // entries.
            rankingDic = new Dictionary<int, string>(); 
            // The six stored entries are read once, so a later edit of the name replaces the new entry
            // and does not add it again.
            if(rankingScoreDic == null) {
                rankingScoreDic = new Dictionary<int, int>(); 
                rankingNameDic = new Dictionary<int, string>();
                for(int i=1; i<=6; i++) {
                    string rScore = "Rscore"+ i.ToString();
                    string rName = "Rname"+ i.ToString();
                    int storedScore = PlayerPrefs.GetInt(rScore, 0);
                    string storedName = PlayerPrefs.GetString(rName, "---");
                    rankingScoreDic.Add(i,storedScore); 
                    rankingNameDic.Add(i,storedName);
                } 
            }
            // The new result is set as a seventh entry, key 7, alongside the six stored ones.
            rankingScoreDic[7] = score; 
            rankingNameDic[7] = inp_name.text;
            
            // OrderByDescending is stable, so tied scores keep the order in which rankingScoreDic
            // enumerates them.
            foreach (var kvp in rankingScoreDic.OrderByDescending(item => item.Value)) {
                rankingDic.Add(kvp.Key, rankingNameDic[kvp.Key]);
            } 
            // The first six entries in rankingDic's enumeration order become Rscore1 to Rscore6,
            // and the seventh, the lowest, is not written. Example: stored scores 900, 800, 700,
            // 600, 500, 400 and a new 650 save the new entry as rank 4, and 400 drops out.
            int counter = 1;
            foreach(var rank in rankingDic) {
                if(counter < 7) {
                    string rScore = "Rscore"+ counter.ToString();
                    string rName = "Rname"+ counter.ToString();
                    PlayerPrefs.SetInt(rScore, rankingScoreDic[rank.Key]);
                    PlayerPrefs.SetString(rName,rank.Value);
                    counter++;
                }
            }
        }else {
            // An empty name disables Next and writes nothing to the ranking.
            btn_next.interactable = false;
        }
    }

    public void NextScene(string _scene) {
        SceneManager.LoadScene(_scene);
    }
 
}
