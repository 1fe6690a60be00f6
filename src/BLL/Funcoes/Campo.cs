/*
 * Checks text fields against fixed regular expressions: names of word characters, digits,
 * underscores, hyphens and spaces, dotted IPv4 addresses with each octet 0–255, digit-only
 * strings, and port numbers. An empty string passes the name and digit patterns.
 */
using System;

namespace BeldaVel.BLL.Funcoes
{
    public class Campo
    {
        private const string strAlfaNum2 = @"^[\w\d_\- ]*$";
        private const string strIp = @"^(2([0-4][0-9]|5[0-5])|1?[0-9][0-9]|[0-9])(\.(2([0-4][0-9]|5[0-5])|1?[0-9][0-9]|[0-9])){3}$";
        private const string strNumero = @"^\d*$";

        public bool ValidarStrAlfaNum2(string str)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(str, strAlfaNum2);
        }

        public bool ValidarStrIp(string str)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(str, strIp);
        }

        public bool ValidarStrNumero(string str)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(str, strNumero);
        }

        public bool ValidarStrPorta(String str)
        {
            try
            {
                int numero = int.Parse(str);
                // int.Parse accepts forms like "+80" or " 80", so the digit-only check rejects
                // them; null or non-numeric input throws and lands in the catch.
                return (numero >= 1 && numero <= 65535 && ValidarStrNumero(str));
            }
            catch { }

            return false;
        }
    }
}
