/*
 * Enumerates three shape kinds; Box is first and so the default value.
 */
namespace Ixtania.XForms.Controls
{
    public enum ShapeType
    {
        Box,
        Circle,
        CircleIndicator
    }
    
}
