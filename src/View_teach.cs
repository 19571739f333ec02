/*
 * A modal tutorial overlay reached through a static Instance. It hides itself in Awake, sets
 * Time.timeScale to 0 while enabled and back to 1 when disabled; SetTeach opens it with one page
 * until its button is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class View_teach : MonoBehaviour
{
    private static View_teach _instance;
    public static View_teach Instance { get { return _instance; } }

    public GameObject bt;
    public GameObject[] teachs;

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
        UGUIEventListener.Get(bt).onPointerClick += ClickCallback;
    }

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void SetTeach(int p_lv)
    {
        gameObject.SetActive(true);
        // Only the page at index p_lv stays active; an index outside the array leaves every page
        // hidden.
        for (int i = 0; i < teachs.Length; i++)
        {
            teachs[i].SetActive(i == p_lv);
        }
    }

    private void ClickCallback(PointerEventData p_eventData)
    {
        gameObject.SetActive(false);
    }
}
