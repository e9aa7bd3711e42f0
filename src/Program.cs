/*
 * Reads three arguments, loads the company and the journal entries from XML files in the current
 * folder, runs the chosen bank job and prints how many entries it left out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using modEntities;

namespace @base
{
    /// <summary>
    /// Starts one bank file from the data of the current folder:
    /// Convenios.exe nacion|patagonia &lt;fecha de vencimiento yyyy-MM-dd&gt; &lt;nro de secuencia&gt;
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            DateTime fecha = default;
            int nroSecuencia = 0;
            // Returns 1 unless there are exactly three arguments, the name is exactly nacion or
            // patagonia, the date is real and in yyyy-MM-dd form, and the sequence is an integer;
            // 2026-13-01 fails.
            if (args.Length != 3 || (args[0] != "nacion" && args[0] != "patagonia")
                || !DateTime.TryParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha)
                || !int.TryParse(args[2], out nroSecuencia))
            {
                Console.Error.WriteLine("Uso: Convenios.exe nacion|patagonia <fecha de vencimiento yyyy-MM-dd> <nro de secuencia>");
                return 1;
            }

            ClsVariablesSesion.Instancia.Empresa = Leer<empresa>("empresa.xml");
            var convenios = new ClsConvenios();
            convenios.lstLibroDiario = Leer<List<libro_diario>>("libro_diario.xml");
            int cantErr = 0;
            // Banco Nación gets the sequence as typed and Patagonia gets it parsed, so an argument
            // of 05 reaches them as 05 and as 5.
            if (args[0] == "nacion")
                convenios.ArchBcoNacionInteligente(fecha, ref cantErr, args[2]);
            else
                convenios.ArchivoBcoPatagonia(fecha, ref cantErr, nroSecuencia);
            Console.WriteLine(cantErr);
            return 0;
        }

        private static T Leer<T>(string archivo)
        {
            // A missing or malformed file throws here instead of returning 1.
            using (var datos = File.OpenRead(archivo))
                return (T)new XmlSerializer(typeof(T)).Deserialize(datos);
        }
    }
}
