/*
 * Empty abstract base for the data-access classes; its protected constructor allows only
 * subclasses to create it.
 */
namespace BeldaVel.DAL
{
    public abstract class BaseDAL
    {
        protected BaseDAL()
        {
        }
    }
}
