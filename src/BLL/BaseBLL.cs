/*
 * Abstract base for the business-logic classes; it only has a protected constructor.
 */
using BeldaVel.Modelos;

namespace BeldaVel.BLL
{
    public abstract class BaseBLL
    {
        protected BaseBLL()
        {
        }
    }
}
