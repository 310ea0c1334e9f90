/*
 * Fills the objective dialogue's text. When OK is pressed, it restores time, raises ShowControls
 * with this dialogue's object and reactivates each entry of commoncontrols.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour
{
    private string objectiveText;
    public Text objectiveTextField;

    public GameObject[] commoncontrols;
    public GameObject jetmap;
    public GameObject citymap;

    public delegate void ShowGamePlayControls(GameObject dialogueReference);

    public static event ShowGamePlayControls ShowControls;

    private void Start()
    {
    }
    public void SetObjectiveText(string text)
    {
        objectiveText = text;
        objectiveTextField.text = objectiveText;
    }

    public void OkButtonClicked()
    {
        // Normal time speed is restored before the controls come back.
        Time.timeScale = 1;
        if (ShowControls != null)
        {
            ShowControls(gameObject);
        }
        for (int i = 0; i < commoncontrols.Length; i++)
        {
            commoncontrols[i].SetActive(true);

        }

    }
}
