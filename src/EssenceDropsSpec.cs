/*
 * Asset holding a minimum, a maximum and a percentage for small, medium and big essence drops; the
 * code here only stores them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EssencesDropSpec")]
public class EssenceDropsSpec : ScriptableObject
{
    [System.Serializable]
    public struct EssenceDropStruct
    {
        public int MinValue;
        public int MaxValue;
        public float percentage;
    }

    public EssenceDropStruct SmallEssences;
    public EssenceDropStruct MediumEssences;
    public EssenceDropStruct BigEssences;
}
