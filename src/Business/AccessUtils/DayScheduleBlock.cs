using System;
using System.Collections;
using System.Text;

namespace AccessUtils
{
    /// <summary>
    /// Períodos de acesso de um dia (até três).
    /// </summary>
    public class DayScheduleBlock
    {
        public DateTime StartTime1 { get; set; }

        public DateTime StopTime1 { get; set; }

        public DateTime StartTime2 { get; set; }

        public DateTime StopTime2 { get; set; }

        public DateTime StartTime3 { get; set; }

        public DateTime StopTime3 { get; set; }

        /// <summary>
        /// Monta a string de zona de tempo do SDK ZKTeco para um dos períodos da semana:
        /// sete dias, começando no domingo, cada um com início e fim no formato HHmm.
        /// </summary>
        /// <param name="weekTimeZone">Tabela DayOfWeek -> DayScheduleBlock do dia.</param>
        /// <param name="block">Período (1 a 3).</param>
        /// <returns></returns>
        public string GetTZStringZK(Hashtable weekTimeZone, int block)
        {
            StringBuilder retorno = new StringBuilder();

            for (DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
            {
                DayScheduleBlock dayBlock = weekTimeZone[day] as DayScheduleBlock;

                if (dayBlock == null)
                {
                    retorno.Append("00000000");
                }
                else if (block == 1)
                {
                    retorno.Append(dayBlock.StartTime1.ToString("HHmm")).Append(dayBlock.StopTime1.ToString("HHmm"));
                }
                else if (block == 2)
                {
                    retorno.Append(dayBlock.StartTime2.ToString("HHmm")).Append(dayBlock.StopTime2.ToString("HHmm"));
                }
                else
                {
                    retorno.Append(dayBlock.StartTime3.ToString("HHmm")).Append(dayBlock.StopTime3.ToString("HHmm"));
                }
            }

            return retorno.ToString();
        }
    }
}
