using System;
using System.Globalization;
using modFunciones;

namespace modEntities
{
    /// <summary>
    /// The fields of the Banco Patagonia file's lines, each line 200 characters: header (H),
    /// detail (D) and trailer (T).
    /// </summary>
    public class ArchivoBcoPatagonia
    {
        private string _cuitCliente;
        private string _referenciaDebito_FacturaId;

        // Fixed values of the company's agreement with the bank.
        public string tipoNovedadEncabezado
        {
            get { return "H"; }
        }

        public string tipoNovedadCuerpo
        {
            get { return "D"; }
        }

        public string tipoNovedadPie
        {
            get { return "T"; }
        }

        public string productoPrestacion
        {
            get { return FuncUtiles.CerosAIzq("CUOTAS", 10, " ", false); }
        }

        public string OrigenComercial
        {
            get { return "001"; }
        }

        public string tipoMoneda
        {
            get { return "080"; }
        }

        public string razonSocial
        {
            get { return FuncUtiles.CerosAIzq("EMPRESA ADHERENTE", 35, " ", false); }
        }

        public string cuitEmpresa { get; set; }
        public entidad_cuenta cbuCliente { get; set; }
        public string identificadorClientePagador_EntidadID { get; set; }
        public string cantidadCasos { get; set; }
        public string importeCasos { get; set; }
        public DateTime FechaVtoDate { get; set; }
        public DateTime fechaPresentacionDate { get; set; }
        public decimal importeDecimal { get; set; }

        /// <summary>The customer's CUIT or DNI, zeros on the left to 11.</summary>
        public string cuitCliente
        {
            get { return FuncUtiles.CerosAIzq(_cuitCliente, 11, "0"); }
            set { _cuitCliente = value; }
        }

        /// <summary>The instalment and invoice reference, blanks on the right to 22.</summary>
        public string referenciaDebito_FacturaId
        {
            get { return FuncUtiles.CerosAIzq(_referenciaDebito_FacturaId, 22, " ", false); }
            set { _referenciaDebito_FacturaId = value; }
        }

        public string fechaVto
        {
            get { return FechaVtoDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture); }
        }

        public string fechaPresentacion
        {
            get { return fechaPresentacionDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture); }
        }

        /// <summary>importeDecimal in cents, 15 digits, zeros on the left.</summary>
        public string importe
        {
            get { return FuncUtiles.CerosAIzq(Math.Round(importeDecimal * 100m, 0).ToString(CultureInfo.InvariantCulture), 15, "0"); }
        }
    }
}
