/*
 * Tells a local variable apart from a method argument.
 */
namespace MsgPack
{
	namespace Compiler
	{
		public enum VariableType
		{
			Local,
			Arg,
		}
	}
}
