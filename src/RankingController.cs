/*
 * Reads six saved ranking entries, keys Rscore1 to Rscore6 and Rname1 to Rname6, with defaults 0
 * and "---". It writes each name and score into children 2 and 4 of the matching rankingArray
 * element, which needs at least six elements.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RankingController : MonoBehaviour
{
    public Text txt_Name;
    public GameObject[] rankingArray;
    private int cont;
    void Start()
    {
        for(int i=1; i<=6; i++) {
            string rScore = "Rscore"+ i.ToString();
            string rName = "Rname"+ i.ToString();
            int score = PlayerPrefs.GetInt(rScore, 0);
            string name = PlayerPrefs.GetString(rName, "---");
            rankingArray[i-1].transform.GetChild(2).GetComponent<Text>().text = name;
            rankingArray[i-1].transform.GetChild(4).GetComponent<Text>().text = score.ToString();
        }
    }

    public void NextScene(string _scene) {
        SceneManager.LoadScene(_scene);
    } 
}
