// Stand-in for the camera image effects (Standard Assets Grayscale, ScreenSpaceAmbientObscurance,
// VignetteAndChromaticAberration) and the post-processing stack's PostProcessingBehaviour with its
// profile: components found by name that only hold what the scripts set; nothing is rendered.
using UnityEngine;

public class Grayscale : MonoBehaviour
{
}

public class ScreenSpaceAmbientObscurance : MonoBehaviour
{
}

public class VignetteAndChromaticAberration : MonoBehaviour
{
	public float intensity;
	public float blur;
	public float blurSpread;
	public float chromaticAberration;
}

public class PostProcessingBehaviour : MonoBehaviour
{
	public PostProcessingProfile profile = new PostProcessingProfile();
}

public class PostProcessingProfile
{
	public PostProcessingModel bloom = new PostProcessingModel();
	public PostProcessingModel vignette = new PostProcessingModel();
	public PostProcessingModel ambientOcclusion = new PostProcessingModel();
	public ColorGradingModel colorGrading = new ColorGradingModel();
}

public class PostProcessingModel
{
	public bool enabled { get; set; }
}

public class ColorGradingModel : PostProcessingModel
{
	public ColorGradingModel.Settings settings { get; set; }

	public struct Settings
	{
		public ColorGradingModel.BasicSettings basic;
	}

	public struct BasicSettings
	{
		public float postExposure;
		public float contrast;
	}
}
