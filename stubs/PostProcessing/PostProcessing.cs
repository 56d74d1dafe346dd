// Stand-in for Post Processing Stack v1: a behaviour holding a profile whose effect models hold `enabled` and their settings.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AntialiasingModel antialiasing = new AntialiasingModel();
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public BloomModel bloom = new BloomModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public FogModel fog = new FogModel();
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public abstract class PostProcessingModel
    {
        /// <summary>
        /// Unity does not serialize auto-properties, so this flag is not saved with the profile
        /// asset, unlike Post Processing Stack v1, where it wraps a serialized field.
        /// </summary>
        public bool enabled { get; set; }
    }

    [Serializable]
    public class AntialiasingModel : PostProcessingModel
    {
    }

    [Serializable]
    public class AmbientOcclusionModel : PostProcessingModel
    {
    }

    [Serializable]
    public class BloomModel : PostProcessingModel
    {
    }

    [Serializable]
    public class FogModel : PostProcessingModel
    {
    }

    [Serializable]
    public class VignetteModel : PostProcessingModel
    {
    }

    [Serializable]
    public class ColorGradingModel : PostProcessingModel
    {
        // Settings and BasicSettings are structs: callers copy, change and assign back.
        public Settings settings { get; set; }

        [Serializable]
        public struct BasicSettings
        {
            public float hueShift;
        }

        [Serializable]
        public struct Settings
        {
            public BasicSettings basic;
        }
    }
}
