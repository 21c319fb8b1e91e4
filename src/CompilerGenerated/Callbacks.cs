/*
 * Callback signatures for a focus event, a mouse event, or no argument.
 */
namespace CompilerGenerated
{
	
	public delegate void FocusEventCallback(pumpkin.events.FocusEvent e);
	
	public delegate void VoidCallback();
	
	public delegate void MouseEventCallback(pumpkin.events.MouseEvent e);
}
