/*
 * Keeps a separate count of collected Red, Green and Blue bonuses by listening to
 * Bonus.OnBonusTrigger, and shows each count on its own UI button. A button fades in when its
 * bonus becomes available, and fades out when its count drops to zero, after which it is
 * deactivated. Awake makes the yellow timer image transparent, moves both gates to x = -6 and 6,
 * and clears the static GateStatusCloseOpen flag. Start subscribes to the bonus event and
 * OnDestroy unsubscribes, so counting runs only while this object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Класс контроллер за бонусными системами управления врат и мин
/// </summary>
public class BonusCenterWork : MonoBehaviour
{
    #region Инстанцированный класс контроллер состоаниями вратами
    // true - открыто сооружение врат поверх балки колышется
    // false - закрыто сооружение врат
    public static bool GateStatusCloseOpen;
    #endregion
    public GameObject btnBonusOneUI;
    public GameObject btnBonusTwoUI;
    public GameObject btnBonusThreeUI;
    [Header("При старте сокрытие врат и таймера")]
    public Transform GateLeft;
    public Transform GateRight;
    public GameObject BonusTimerYellow;
    private GameObject btnBonusUI;
    private int bonusCount;
    private int bonusCountOne;
    private int bonusCountTwo;
    private int bonusCountThree;
    private Image img;
    private Image imgOne;
    private Image imgTwo;
    private Image imgThree; 
    private static Dictionary<string, int> dictText;
    private static Dictionary<string, int> bonusGateTimers;
    
    public void Awake()
    {
        // обьект BonusTimerYellow отвечает за яркость в бонусной зоне
        BonusTimerYellow.GetComponent<Image>().color = new Color32(255, 255, 255, 000);
        GateLeft.position = new Vector3(-6.0f, GateLeft.position.y, GateLeft.position.z);
        GateRight.position = new Vector3(6.0f, GateRight.position.y, GateRight.position.z);
        GateStatusCloseOpen = false;
    }
    private void Start()
    {
        btnBonusOneUI.SetActive(false);
        btnBonusTwoUI.SetActive(false);
        btnBonusThreeUI.SetActive(false);
        Bonus.OnBonusTrigger += BonusCounterIncrease;
    }
    public void OnDestroy()
    {
        Bonus.OnBonusTrigger -= BonusCounterIncrease;
        GateStatusCloseOpen = false;
    }
    // Из объекта Bonus.cs - столкновения с объектом мяча
    public void BonusCounterIncrease(string colorRocket)
    {
        // Any color other than Red, Green or Blue changes no count and reuses whatever button and
        // count the previous call left behind.
        switch (colorRocket)
        {
            case "Red":
                btnBonusUI = btnBonusOneUI;
                bonusCountOne++;
                bonusCount = bonusCountOne;
                break;
            case "Green":
                btnBonusUI = btnBonusTwoUI;
                bonusCountTwo++;
                bonusCount = bonusCountTwo;
                break;
            case "Blue":
                btnBonusUI = btnBonusThreeUI;
                bonusCountThree++;
                bonusCount = bonusCountThree;
                break;
        }
        // The fade starts only when the button is hidden or was disabled by running out, so repeat
        // pickups don't restart it.
        if (btnBonusUI.activeSelf == false || btnBonusUI.GetComponent<Button>().interactable == false)
        {
            btnBonusUI.SetActive(true);
            btnBonusUI.GetComponent<Button>().interactable = true;
            // The coroutines are started by name, so these strings must match the method names
            // exactly.
            StartCoroutine("BonusSmoothFadeVisible", btnBonusUI);
        }
        btnBonusUI.GetComponentInChildren<Text>().text = bonusCount.ToString();
    }
    public void BonusCounterDecrease(string colorRocket)
    {
        switch (colorRocket)
        {
            case "Red":
                btnBonusUI = btnBonusOneUI;
                bonusCountOne--;
                bonusCount = bonusCountOne;
                break;
            case "Green":
                btnBonusUI = btnBonusTwoUI;
                bonusCountTwo--;
                bonusCount = bonusCountTwo;
                break;
            case "Blue":
                btnBonusUI = btnBonusThreeUI;
                bonusCountThree--;
                bonusCount = bonusCountThree;
                break;
        }
        // At zero the button is disabled and its text cleared before fading out, so it can't be
        // pressed during the fade.
        if(bonusCount == 0)
        {
            btnBonusUI.GetComponent<Button>().interactable = false;
            btnBonusUI.GetComponentInChildren<Text>().text = string.Empty;
            StartCoroutine("BonusSmoothFadeInVisible", btnBonusUI);
            return;
        }
        else
            btnBonusUI.GetComponentInChildren<Text>().text = bonusCount.ToString();
    }
    private IEnumerator BonusSmoothFadeVisible(GameObject btnBonus)
    {
        Image img_tmp = btnBonus.GetComponent<Image>();
        img_tmp.color = new Color32(255, 255, 255, 000);
        // The alpha climbs 0, 3, …, 249 over 84 fixed steps and never reaches 255.
        for(int i=0; i<252; i+=3)
        {
            img_tmp.color = new Color32(255, 255, 255, (byte)i);
            yield return new WaitForFixedUpdate();
        }
        
    }
    
    private IEnumerator BonusSmoothFadeInVisible(GameObject btnBonus)
    {
        Image img_tmp = btnBonus.GetComponent<Image>();
        // The alpha falls 252, 249, …, 6 over 83 fixed steps.
        for (int i=252; i>3; i-=3)
        {
            img_tmp.color = new Color32(255, 255, 255, (byte)i);
            yield return new WaitForFixedUpdate();
        }
        // The button is deactivated only if it is still disabled, so a pickup that arrives during
        // the fade keeps it shown.
        if (btnBonus.GetComponent<Button>().interactable == false) btnBonus.SetActive(false); 
    }
}
