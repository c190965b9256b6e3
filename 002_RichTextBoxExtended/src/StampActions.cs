/*
 * Lists stamp action kinds; values 1, 2, 4 occupy separate bits.
 */
namespace RichTextBoxExtended
{
    public enum StampActions
    {
        EditedBy = 1,
        DateTime = 2,
        Custom = 4
    }
}
