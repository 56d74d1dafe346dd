/*
 * On Awake, hands this canvas's health bar, mana bar and dash icons to the UIManager singleton, so
 * that singleton must already exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupPlayerCanvas : MonoBehaviour
{
    public Image PlayerHealthBar;
    public Image PlayerManaBar;
    public GameObject[] PlayerDashIcon;

    void Awake()
    {
        UIManager.Instance.GameplayHP = PlayerHealthBar;
        UIManager.Instance.GameplayMana = PlayerManaBar;
        UIManager.Instance.DashIconGameplayCanvas = PlayerDashIcon;
    }
}
