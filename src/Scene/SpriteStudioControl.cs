/*
 * Static bridge that lets sprite tasks load resources and get text managers through Control,
 * calling GetTextManager on the current scene by method name.
 */
using SpriteStudio;
namespace Scene
{
	public static class SpriteStudioControl
	{
		public static void LoadResource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
		{
			Control.LoadResource(successCallback, category, iIndex);
		}

		public static TextManager GetTextManager(int iLayer)
		{
			var ret = Control.RunMethod("GetTextManager", new object[]{iLayer});
			return (ret as TextManager);
		}
	}
}
