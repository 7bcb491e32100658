/*
 * Delegate type for a callback taking one untyped message object.
 */
namespace DraveRix.Droid.Renderer
{
    public delegate void CallbackDelegate(object pMessage);
}
