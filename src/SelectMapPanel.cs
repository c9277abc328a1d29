/*
 * Pages through panels of map buttons and starts the chosen map. The current page index lives in
 * the static GamePlayManager.curPanelSelectMap, so the last viewed page is shown again when this
 * panel wakes. The back and next arrows are hidden on the first and last page. Choosing a map
 * stores its index and prefab in GamePlayManager statics before LoadingScene loads the next scene.
 */
using UnityEngine;

public class SelectMapPanel : MonoBehaviour
{
    [SerializeField]
    GameObject arrowBack;
    [SerializeField]
    GameObject arrowNext;
    [SerializeField]
    GameObject[] listPanel;
    [SerializeField]
    GameObject[] listMapPrefab;
    [SerializeField]
    LoadingScene loading;

    int curIndexPanel, countPanel;

    private void Awake() {
        SetPanel();
    }

    public void ClickBack()
    {
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(false);
        GamePlayManager.curPanelSelectMap -= 1;
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);
        // Moving back always leaves a page after the current one, so the next arrow is shown
        // again.
        arrowNext.SetActive(true);

        if(GamePlayManager.curPanelSelectMap == 0)
        {
            arrowBack.SetActive(false);

            return;
        }
    }

    public void ClickNext()
    {
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(false);
        GamePlayManager.curPanelSelectMap += 1;
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);
        arrowBack.SetActive(true);

        if(GamePlayManager.curPanelSelectMap == countPanel - 1)
        {
            arrowNext.SetActive(false);

            return;
        }
    }

    /// <summary>
    /// Called by each map button. A locked map (state 2) does not start.
    /// </summary>
    public void ClickMap(int index)
    {
        if (GamePlayManager.listMaps.listMaps[index].state == 2)
        {
            return;
        }

        GamePlayManager.curIndexMap = index;
        // listMapPrefab is indexed the same way as listMaps, so both lists need the same order.
        GamePlayManager.curMap = listMapPrefab[index];
        loading.LoadScene();
    }

    private void SetPanel()
    {
        countPanel = listPanel.Length;
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);

        if (GamePlayManager.curPanelSelectMap == 0)
        {
            arrowBack.SetActive(false);
            return;
        }

        if (GamePlayManager.curPanelSelectMap == countPanel - 1)
        {
            arrowNext.SetActive(false);

            return;
        }
    }
}
