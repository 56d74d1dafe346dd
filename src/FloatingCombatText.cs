using TMPro;
using UnityEngine;

/// <summary>
/// Shows a pooled floating text over an entity. TextPrefabs is indexed by TextType; each prefab
/// carries a text and an animation whose end hides it (FloatTextAnimatorController).
/// </summary>
public class FloatingCombatText : Singleton<FloatingCombatText>
{
    public GameObject[] TextPrefabs = new GameObject[4];
    public Vector3 Offset = new Vector3(0, 2.5f, 0);
    public string NoMoneyText = "Not enough essences";

    public void OnEntityTookDamage(GameObject entity, int damage)
    {
        ShowText(entity, damage.ToString(), TextType.Damage);
    }

    public void OnEntityHeal(GameObject entity, int amount)
    {
        ShowText(entity, "+" + amount, TextType.Healing);
    }

    public void OnEntityRankPoints(GameObject entity, int points)
    {
        ShowText(entity, "+" + points, TextType.Score);
    }

    public void OnNoMoney(GameObject entity)
    {
        ShowText(entity, NoMoneyText, TextType.NoMoney);
    }

    private void ShowText(GameObject entity, string text, TextType type)
    {
        if (entity == null || (int)type >= TextPrefabs.Length || TextPrefabs[(int)type] == null)
        {
            return;
        }

        GameObject floatingText = Singleton<ObjectPool>.Instance.GetPooledGameObject(TextPrefabs[(int)type].name);
        floatingText.transform.position = entity.transform.position + Offset;
        floatingText.GetComponentInChildren<TMP_Text>().text = text;
    }
}
