/*
 * Carries the version record read by VersaoDAL, plus the loader's fixed version numbers encoded as
 * integers that VersaoLoader splits into major, minor and patch.
 */
using System;

namespace BeldaVel.Modelos
{
    public class VersaoInformation : BaseInformation
    {
        public String id;
        public String ver_loader_db;
        public String ver_manager;

        //Versões de Programa - Definidas fixamente
        private static int versao_loader_db_min = 100002;      //Mínima versão de software que o Loader aceita conectar!
        private static int versao_loader = 100008;             //Versão deste Loader

        //Propriedades
        public static int VersaoLoaderDbMinInt { get { return versao_loader_db_min; } }
        public static int VersaoLoaderInt { get { return versao_loader; } }
        /// <summary>
        /// Throws FormatException when ver_manager is not numeric; null converts to 0.
        /// </summary>
        public int VersaoManagerInt { get { return Convert.ToInt32(ver_manager); } }

        public static String VersaoLoader
        {
            get
            {
                // For example, 100008 gives 100008/100000 = 1, (100008/1000)%100 = 0 and
                // 100008%1000 = 8, so "1.0.8".
                int major = versao_loader / 100000;
                int minor = (versao_loader / 1000) % 100;
                int patch = versao_loader % 1000;
                return String.Format("{0}.{1}.{2}", major, minor, patch);
            }
        }
    }
}
