using System;
using modEntities;

namespace @base
{
    /// <summary>
    /// Base of the program's classes: today's date and the stored parameters.
    /// </summary>
    public class ClsMain
    {
        public DateTime FechaHoy
        {
            get { return DateTime.Today; }
        }

        public parametro parametro { get; } = new parametro();
    }
}
