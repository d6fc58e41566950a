/*
 * Declares a ThirdPersonCharacter subclass that adds nothing of its own.
 */
namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class GTAThirdPersonCharacter : ThirdPersonCharacter
    {
    }
}
