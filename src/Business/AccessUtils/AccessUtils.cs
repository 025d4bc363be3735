using System;
using System.Data;

namespace AccessUtils
{
    /// <summary>
    /// Utilitários comuns aos drivers dos equipamentos de acesso e ponto.
    /// </summary>
    public static class AccessUtils
    {
        /// <summary>
        /// Gera a tabela com as informações dos funcionários de um equipamento.
        /// </summary>
        /// <returns></returns>
        public static DataTable GenerateUserInformationTable()
        {
            return GenerateTable("UserInformation",
                "EnrollNumber", typeof(string),
                "Name", typeof(string),
                "Password", typeof(string),
                "Privilege", typeof(int),
                "Enabled", typeof(bool),
                "CardNumber", typeof(string),
                "FingerPrints", typeof(DataTable),
                "HasAccess", typeof(bool),
                "Group", typeof(int),
                "Faces", typeof(DataTable),
                "Palms", typeof(DataTable));
        }

        /// <summary>
        /// Gera a tabela com as impressões digitais de um funcionário.
        /// </summary>
        /// <returns></returns>
        public static DataTable GenerateFingerTable()
        {
            return GenerateTable("Finger",
                "FingerIndex", typeof(int),
                "Template", typeof(string),
                "TemplateLength", typeof(int),
                "TemplateBytes", typeof(byte[]));
        }

        /// <summary>
        /// Gera a tabela com o log de marcações de um equipamento.
        /// </summary>
        /// <returns></returns>
        public static DataTable GenerateGeneralLogTable()
        {
            return GenerateTable("GeneralLog",
                "EnrollNumber", typeof(string),
                "VerifyMode", typeof(int),
                "InOutMode", typeof(int),
                "WorkCode", typeof(int),
                "DateTime", typeof(DateTime),
                "CardNumber", typeof(string),
                "DoorNumber", typeof(int));
        }

        /// <summary>
        /// Gera a tabela com uma impressão digital em string.
        /// </summary>
        /// <returns></returns>
        public static DataTable GenerateFingerStrTable()
        {
            return GenerateTable("FingerStr",
                "Flag", typeof(int),
                "EnrollData", typeof(string),
                "Length", typeof(int));
        }

        /// <summary>
        /// Gera uma tabela com as colunas informadas em pares nome, tipo.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        private static DataTable GenerateTable(string tableName, params object[] columns)
        {
            DataTable table = new DataTable(tableName);

            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }

            return table;
        }
    }
}
