/*
 * Enumerates six path-root kinds; ToString yields each constant's exact uppercase name.
 */
using UnityEditor.XCodeEditor;

namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum {
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT
	}
}
