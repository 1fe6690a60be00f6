/*
 * Holds an error's message id and display text; TratarErro shows the text and switches on the id.
 */
namespace BeldaVel.Modelos
{
    public class ErroInformation: BaseInformation
    {
        public string id;
        public string mensagem;

        public ErroInformation()
        {

        }
    }
}
