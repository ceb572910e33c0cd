namespace JalriTec
{
    /// <summary>
    /// The limbs' IK handed to a Trigger while it plays. No trigger of the game uses it.
    /// </summary>
    public class IKHelper
    {
    }
}
