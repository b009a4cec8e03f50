/*
 * Empty abstract base shared by the Input and Output types.
 */
namespace ZensaVel
{
    public abstract class InputOutput
    {
    }
}
