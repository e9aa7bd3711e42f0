/*
 * Tests the Banco Nación job by answering its dialogs. The cases are the file written for a set of
 * entries, replacing an old file, customers with no account, and a cancelled save. The header,
 * detail and trailer lines are each 128 characters wide.
 */
using System;
using System.IO;
using Xunit;

namespace Convenios.Tests
{
    public class BcoNacionTests : PruebaConvenios
    {
        private static readonly DateTime Vencimiento = new DateTime(2026, 3, 7);

        [Fact]
        public void EscribeCabeceraUnaLineaPorClienteConCuentaYPie()
        {
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 150.50m, Cuenta("0110123401234567890123")));
            // Customer 2 lists an account at bank 017 first and one at 011 second, and its line
            // takes the 011 one (0456CC…). Customer 3, with no account at 011, gets its first
            // account.
            Convenios.lstLibroDiario.Add(Entrada(2, "23456789", 80m, Cuenta("0170099220000012345678"), Cuenta("0110456730045678901234", "CUENTA CORRIENTE")));
            Convenios.lstLibroDiario.Add(Entrada(3, "20345678901", 95m, Cuenta("0170099220000012345678"), Cuenta("0200011120000099999999")));
            // Customer 4 has no account, so it writes no line and only raises cantErr to 1.
            Convenios.lstLibroDiario.Add(Entrada(4, "27234567891", 60m));
            int cantErr = 0;

            Correr(() => Convenios.ArchBcoNacionInteligente(Vencimiento, ref cantErr, "5"));

            // The trailer holds 15050 + 8000 + 9500 = 32550 cents in 15 digits, then the count
            // 000003.
            string esperado = string.Join(Environment.NewLine,
                "11630102210092315PE030520260307REE" + new string(' ', 94),
                Detalle("0123CA23456789012", "000000000015050", "0000001001"),
                Detalle("0456CC04567890123", "000000000008000", "0000001002"),
                Detalle("0099CA00001234567", "000000000009500", "0000001003"),
                "3000000000032550000003" + new string('0', 21) + new string(' ', 85));
            Assert.Equal(esperado, File.ReadAllText(Salida));
            Assert.Equal(1, cantErr);
            Assert.Contains("Son 3 registros", Mensaje);
        }

        [Fact]
        public void ReemplazaElArchivoExistente()
        {
            File.WriteAllText(Salida, "anterior");
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 150.50m, Cuenta("0110123401234567890123")));
            int cantErr = 0;

            Correr(() => Convenios.ArchBcoNacionInteligente(Vencimiento, ref cantErr, "5"));

            Assert.StartsWith("11630102210092315PE", File.ReadAllText(Salida));
        }

        [Fact]
        public void SinCuentasNoEscribeArchivo()
        {
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 150.50m));
            Convenios.lstLibroDiario.Add(Entrada(2, "23456789", 80m));
            int cantErr = 0;

            // Neither customer has an account, so no file appears, cantErr counts both and the
            // message still reports 0 records.
            Correr(() => Convenios.ArchBcoNacionInteligente(Vencimiento, ref cantErr, "5"));

            Assert.False(File.Exists(Salida));
            Assert.Equal(2, cantErr);
            Assert.Contains("Son 0 registros", Mensaje);
        }

        [Fact]
        public void DialogoCanceladoNoEscribeArchivo()
        {
            Convenios.lstLibroDiario.Add(Entrada(1, "20123456786", 150.50m, Cuenta("0110123401234567890123")));
            int cantErr = 0;

            Correr(() => Convenios.ArchBcoNacionInteligente(Vencimiento, ref cantErr, "5"), false);

            Assert.False(File.Exists(Salida));
        }

        // A detail line: "2", branch, account type and number, amount in cents, invoice id.
        private static string Detalle(string cuenta, string centavos, string factura)
        {
            // 1 + 17 + 15 + 9 + 30 + 10 + 46 = 128 characters, the header's and trailer's width.
            return "2" + cuenta + centavos + "000000000" + new string(' ', 30) + factura + new string(' ', 46);
        }
    }
}
