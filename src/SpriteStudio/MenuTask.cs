/*
 * A CombineTask whose loaded data always comes from the MENU resource category.
 */
using UnityEngine;
using AppSystem;

namespace SpriteStudio
{
	public abstract class MenuTask : CombineTask
	{
		public MenuTask() : base()
		{
		}

		public MenuTask( SpriteStudioData data ) : base( data )
		{
		}

		protected sealed override ResourceDefine.ECategory getLoadDataCategory()
		{
			return ResourceDefine.ECategory.MENU;
		}
	};
};
