/*
 * A display entry with no members beyond the shared base ones.
 */
namespace DraveRix.Droid.Controls
{
    public class FingTextItem : FingItem
    {
    }
}
