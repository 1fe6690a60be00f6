/*
 * Base class for model objects such as ErroInformation; it defines no members.
 */
namespace BeldaVel.Modelos
{
    public class BaseInformation
    {
        public BaseInformation()
        {

        }
    }
}
