/*
 * Tests the Banco Patagonia job. Each debt is split into instalments of at most the stored quota,
 * 200 by default, and each instalment gets its own 200-character detail line. The save dialog
 * proposes ORI, the day and month, the sequence and .001 as the file name. A stored quota, an old
 * file and a cancelled save are covered too.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Convenios.Tests
{
    public class BcoPatagoniaTests : PruebaConvenios
    {
        private static readonly DateTime Vencimiento = new DateTime(2026, 3, 20);
        /// <summary>
        /// Computed once when the class loads; it is the presentation date in the header, and its
        /// first four characters are in the file name.
        /// </summary>
        private static readonly string Hoy = DateTime.Today.ToString("ddMMyyyy", CultureInfo.InvariantCulture);

        [Fact]
        public void DivideEnCuotasDe200YGuardaElParametro()
        {
            // With the 200 quota, 450 becomes 200, 200 and 50, referenced 01-1001 to 03-1001, and
            // the 120 of customer 2 fits in one line.
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 450m, Cuenta("0110123401234567890123")));
            Convenios.lstLibroDiario.Add(Entrada(2, "23456789", 120m, Cuenta("0170099220000012345678", "CUENTA CORRIENTE")));
            // With no account, customer 3 writes no line and makes cantErr 1.
            Convenios.lstLibroDiario.Add(Entrada(3, "20345678901", 95m));
            int cantErr = 0;

            Correr(() => Convenios.ArchivoBcoPatagonia(Vencimiento, ref cantErr, 2));

            Assert.Equal("ORI" + Hoy.Substring(0, 4) + "2.001", NombrePropuesto);
            // The trailer counts the four detail lines, not the three entries, and totals 450 +
            // 120 = 570.00 as 57000 cents.
            string[] esperado =
            {
                "H30712345679CUOTAS    001" + Hoy + new string(' ', 12) + "EMPRESA ADHERENTE".PadRight(35) + new string(' ', 120),
                Detalle("20123456786", "0110123401234567890123", "00000001", "01-1001", "000000000020000"),
                Detalle("20123456786", "0110123401234567890123", "00000001", "02-1001", "000000000020000"),
                Detalle("20123456786", "0110123401234567890123", "00000001", "03-1001", "000000000005000"),
                Detalle("00023456789", "0170099220000012345678", "00000002", "01-1002", "000000000012000"),
                "T0000004000000000057000" + new string(' ', 177),
            };
            string[] lineas = File.ReadAllText(Salida).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal(esperado, lineas);
            Assert.All(lineas, l => Assert.Equal(200, l.Length));
            Assert.Equal(1, cantErr);
            Assert.Contains("Son 4 registros", Mensaje);
            // The default quota is stored in parametros.xml on first use.
            string parametros = File.ReadAllText(Path.Combine(Carpeta, "parametros.xml"));
            Assert.Contains("<nombre>PATAGONIA IMPORTE CUOTA DIVIDIDO</nombre>", parametros);
            Assert.Contains("<valor>200</valor>", parametros);
            Assert.Contains("<descripcion>Importe de la cuota cuando voy a dividir para el convenio patagonia</descripcion>", parametros);
        }

        [Fact]
        public void CuotaDelParametroEImporteCero()
        {
            // A stored quota of 100 overrides the default, so 250 splits into 100, 100 and 50. The
            // entry of 0 writes no line, which leaves the trailer count at 3.
            File.WriteAllText(Path.Combine(Carpeta, "parametros.xml"), "<ArrayOfParametro><parametro><nombre>PATAGONIA IMPORTE CUOTA DIVIDIDO</nombre><valor>100</valor></parametro></ArrayOfParametro>");
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 250m, Cuenta("0110123401234567890123")));
            Convenios.lstLibroDiario.Add(Entrada(2, "23456789", 0m, Cuenta("0170099220000012345678")));
            int cantErr = 0;

            Correr(() => Convenios.ArchivoBcoPatagonia(Vencimiento, ref cantErr, 2));

            // Zero-based, the reference fills columns 75 to 96 and the amount fills columns 97 to
            // 111.
            var importes = File.ReadAllLines(Salida).Where(l => l.StartsWith("D")).Select(l => l.Substring(75, 22).Trim() + " " + l.Substring(97, 15));
            Assert.Equal(new[] { "01-1001 000000000010000", "02-1001 000000000010000", "03-1001 000000000005000" }, importes);
            Assert.StartsWith("T0000003000000000025000", File.ReadAllLines(Salida).Last());
        }

        [Fact]
        public void ReemplazaElArchivoExistente()
        {
            File.WriteAllText(Salida, "anterior");
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 150m, Cuenta("0110123401234567890123")));
            int cantErr = 0;

            Correr(() => Convenios.ArchivoBcoPatagonia(Vencimiento, ref cantErr, 2));

            Assert.StartsWith("H30712345679", File.ReadAllText(Salida));
        }

        [Fact]
        public void SecuenciaCeroProponeUno()
        {
            int cantErr = 0;

            // Even with no entries the save dialog opens; sequence 0 is proposed as 1, and
            // cancelling leaves no file.
            Correr(() => Convenios.ArchivoBcoPatagonia(Vencimiento, ref cantErr, 0), false);

            Assert.Equal("ORI" + Hoy.Substring(0, 4) + "1.001", NombrePropuesto);
            Assert.False(File.Exists(Salida));
        }

        // A detail line: customer, CBU, customer id, due date, reference and amount in cents.
        private static string Detalle(string cuit, string cbu, string id, string referencia, string centavos)
        {
            // 1 + 11 + 22 + 8 + 8 + 10 + 15 + 22 + 15 + 3 + 74 + 11 = 200 characters, ending with
            // the company's CUIT.
            return "D" + cuit + cbu + id + "20032026" + "CUOTAS    " + new string(' ', 15) + referencia.PadRight(22) + centavos + "080" + new string(' ', 74) + "30712345679";
        }
    }
}
