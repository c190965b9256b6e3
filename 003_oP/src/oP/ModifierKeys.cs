using System;
using System.Windows.Forms;

namespace oP
{
	/// <summary>
	/// Bit flags, so combinations such as Control | Shift are valid; the values are powers of two
	/// and must stay distinct.
	/// </summary>
	[Flags]
	public enum ModifierKeys : uint
	{
		/// <summary>Either ALT key must be held down.</summary>
		Alt = 1,
		/// <summary>Either CTRL key must be held down.</summary>
		Control = 2,
		/// <summary>Either SHIFT key must be held down.</summary>
		Shift = 4,
		/// <summary>Either WINDOWS key was held down. These keys are labelled with the Windows logo.
		/// Keyboard shortcuts that involve this key are hot keys for the operating system and are
		/// often reserved by it. For example, CTRL+ESC displays the Windows Start menu.</summary>
		Win = 8
	}
}
