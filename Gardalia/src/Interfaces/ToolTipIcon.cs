/*
 * Tooltip icon kinds, numbered implicitly from zero, so None is the default value.
 */
namespace Gardalia.Interfaces
{
    public enum ToolTipIcon
    {
		None,
		Info,
		Warning,
		Error
	}
}
