/*
 * Builds fixed-width ASCII direct-debit files for two banks from the entries in lstLibroDiario.
 * Each method asks for a target path, shows a progress form, writes a header line, writes detail
 * lines for each entry whose entity has a bank account, and adds entries without accounts to
 * lstLibroDiarioErrores. A trailer is added and the file is saved only when at least one entry
 * produced detail lines. The method then reports the count and total in a message box. Both
 * methods read and fill the class's shared lists, so the error list's contents affect counts,
 * cantErr and whether anything is written.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using modEntities;
using modFunciones;

namespace @base
{
    public partial class ClsConvenios : ClsMain
    {
        /// <summary>
        /// Writes the Banco Nación file: a header, one detail line per entry that has an account,
        /// and a trailer with the total and count. cantErr is set to the size of
        /// lstLibroDiarioErrores only when the user confirms the save dialog.
        /// </summary>
        public void ArchBcoNacionInteligente(DateTime fechaVencimiento, ref int cantErr, string nroSecuencia)
        {
            // This placeholder form means the catch block can call Close even when the failure
            // happens before the progress form is created.
            Form frmArchivo = new Form();
            var pb = new ProgressBar();
            var lblTexto = new Label();
            // The sequence is padded to two digits, so "5" becomes "05". It becomes the last part
            // of Esec1.
            nroSecuencia = FuncUtiles.CerosAIzq(nroSecuencia, 2, "0");
            string Linea;
            decimal importe = default;
            SaveFileDialog guardar;

            try
            {
                guardar = new SaveFileDialog();
                guardar.CheckPathExists = true;
                guardar.AddExtension = true;
                guardar.ValidateNames = true;
                guardar.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                guardar.Title = @"Archivo Banco Nacion Inteligente";
                guardar.Filter = @"Archivos soportados|*.txt;*.txt;";
                // The suggested name removes the slashes from ToShortDateString, so its digits
                // follow the current culture's short date format.
                guardar.FileName = "BcoNacInt" + fechaVencimiento.ToShortDateString().Replace("/", "");
                if (guardar.ShowDialog() == DialogResult.OK)
                {
                    // pb and lblTexto are passed by ref, so after this call they are the controls
                    // shown on the progress form.
                    frmArchivo = FuncUtiles.FormularioProgreso(ref pb, ref lblTexto);
                    pb.Maximum = lstLibroDiario.Count;
                    frmArchivo.Show();
                    var novedad = new ArchivoBcoNacionInteligente();
                    ArchivoBcoNacionInteligente argarchOriginal = novedad;
                    argarchOriginal.EtipoRegistro = "1";
                    argarchOriginal.Ecasa1 = "1630";
                    argarchOriginal.Eproducto1 = "10";
                    argarchOriginal.Ecuenta1 = "2210092315";
                    argarchOriginal.Emoneda = "P";
                    argarchOriginal.Eid1 = "E";
                    // argarchOriginal and argarchOriginal1 are the same object as novedad. Esec1
                    // first holds the two-digit month and then gets the padded sequence appended,
                    // so month 3 with sequence "5" gives "0305".
                    argarchOriginal.Esec1 = FuncUtiles.CerosAIzq(fechaVencimiento.Month.ToString(), 2, "0");
                    ArchivoBcoNacionInteligente argarchOriginal1 = novedad;
                    argarchOriginal1.Esec1 = novedad.Esec1 + nroSecuencia;
                    // The date is written as yyyyMMdd: year padded to 4 digits, month and day to
                    // 2, so day 7 of month 3 gives the year followed by "0307".
                    argarchOriginal.Efechatop1 = FuncUtiles.CerosAIzq(fechaVencimiento.Year.ToString(), 4, "0") + FuncUtiles.CerosAIzq(fechaVencimiento.Month.ToString(), 2, "0") + FuncUtiles.CerosAIzq(fechaVencimiento.Day.ToString(), 2, "0");
                    argarchOriginal.Ebna1 = "REE";
                    argarchOriginal.EFiller = FuncUtiles.CerosAIzq("", 94, " ");
                    // The field order in this concatenation fixes the record layout, so reordering
                    // or resizing any part changes the file format.
                    Linea = novedad.EtipoRegistro + novedad.Ecasa1 + novedad.Eproducto1 + novedad.Ecuenta1 + novedad.Emoneda + novedad.Eid1 + novedad.Esec1 + novedad.Efechatop1 + novedad.Ebna1 + novedad.EFiller;
                    Linea += Environment.NewLine;
                    argarchOriginal = null;
                    foreach (var r in lstLibroDiario)
                    {
                        novedad = new ArchivoBcoNacionInteligente();
                        ArchivoBcoNacionInteligente argarchOriginal2 = novedad;
                        var cbus = new entidad_cuenta();
                        // An entity with no accounts produces no line; its entry goes to the error
                        // list but still advances the progress bar.
                        if (r.Entidad.lstEntidadCuenta.Count > 0)
                        {
                            // With exactly one account that account is used. With several, the
                            // first whose v_cbuBanco is exactly "011" is chosen, and if none
                            // matches the first account is used.
                            if (r.Entidad.lstEntidadCuenta.Count == 1)
                                cbus = r.Entidad.lstEntidadCuenta.First();
                            else if (r.Entidad.lstEntidadCuenta.Find(x => Operators.CompareString(x.v_cbuBanco, "011", false) == 0) != null)
                                cbus = r.Entidad.lstEntidadCuenta.Find(x => Operators.CompareString(x.v_cbuBanco, "011", false) == 0);
                            else
                                cbus = r.Entidad.lstEntidadCuenta.First();
                            argarchOriginal2.Ctiporeg2 = "2";
                            argarchOriginal2.Csubctacl2 = FuncUtiles.CerosAIzq(cbus.v_cbuSucursal, 4, "0");
                            // Only an exact, case-sensitive "CUENTA CORRIENTE" gives "CC"; every
                            // other tipo, including null or empty, becomes "CA".
                            if (Operators.CompareString(cbus.tipo, "CUENTA CORRIENTE", false) == 0)
                                argarchOriginal2.Csistctacl2 = "CC";
                            else
                                argarchOriginal2.Csistctacl2 = "CA";
                            argarchOriginal2.Cctacl2 = FuncUtiles.CerosAIzq(cbus.v_cbuCuentaNro, 11, "0");
                            // The amount is written in cents with no decimal point, zero-padded to
                            // 15 digits: 150.25 becomes 15025 and then "000000000015025". Decimal
                            // Math.Round rounds midpoints to even.
                            argarchOriginal2.Cimporte2 = FuncUtiles.CerosAIzq(Conversions.ToString(Math.Round(r.v_Importe * 100m, 0)).ToString(), 15, "0");
                            argarchOriginal2.Cfechavto2 = FuncUtiles.CerosAIzq("", 8, "0");
                            argarchOriginal2.Cestado2 = "0";
                            argarchOriginal2.Cdescrech2 = FuncUtiles.CerosAIzq("", 30, " ");
                            argarchOriginal2.Cconcdeb2NroFactura = FuncUtiles.CerosAIzq(r.Proceso.Factura.id.ToString(), 10, "0");
                            argarchOriginal2.CFiller = FuncUtiles.CerosAIzq("", 46, " ");
                            Linea += novedad.Ctiporeg2 + novedad.Csubctacl2 + novedad.Csistctacl2 + novedad.Cctacl2 + novedad.Cimporte2 + novedad.Cfechavto2 + novedad.Cestado2 + novedad.Cdescrech2 + novedad.Cconcdeb2NroFactura + novedad.CFiller;
                            Linea += Environment.NewLine;
                            // Only amounts that produced a detail line are added to the total,
                            // each rounded to two decimals.
                            importe += Math.Round(r.v_Importe, 2);
                        }
                        else
                        {
                            lstLibroDiarioErrores.Add(r);
                        }

                        argarchOriginal2 = null;
                        // The checked addition throws on overflow. After the last entry the value
                        // equals Maximum.
                        pb.Value = checked(pb.Value + 1);
                        // The percentage is rounded with Math.Round on a double, so 3 of 8 entries
                        // gives 37.5, which shows as 38.
                        lblTexto.Text = "Generando Archivo: " + Math.Round(checked(pb.Value * 100) / (double)pb.Maximum, 0) + "%";
                        // DoEvents lets the progress form repaint while the loop runs on the UI
                        // thread.
                        Application.DoEvents();
                    }

                    frmArchivo.Close();
                    // If every entry failed, no trailer is built and no file is written, even
                    // though the user confirmed the dialog.
                    if (lstLibroDiario.Count > lstLibroDiarioErrores.Count)
                    {
                        // The trailer reuses the last detail object. Only the P fields are set and
                        // read here, so the leftover detail fields do not reach the output.
                        ArchivoBcoNacionInteligente argarchOriginal3 = novedad;
                        argarchOriginal3.Ptiporeg3 = "3";
                        argarchOriginal3.Ptotdeb3 = FuncUtiles.CerosAIzq(Conversions.ToString(Math.Round(importe * 100m, 0)).ToString(), 15, "0");
                        // The trailer count is the number of entries minus the errors, which
                        // equals the number of detail lines, since this method writes one line per
                        // entry.
                        argarchOriginal3.Pcantregd3 = FuncUtiles.CerosAIzq(Conversions.ToString(checked(lstLibroDiario.Count - lstLibroDiarioErrores.Count)), 6, "0");
                        argarchOriginal3.ptotdebbna3 = FuncUtiles.CerosAIzq("", 15, "0");
                        argarchOriginal3.Pcantregbna3 = FuncUtiles.CerosAIzq("", 6, "0");
                        argarchOriginal3.PFiller = FuncUtiles.CerosAIzq("", 85, " ");
                        Linea = Linea + argarchOriginal3.Ptiporeg3 + argarchOriginal3.Ptotdeb3 + argarchOriginal3.Pcantregd3 + argarchOriginal3.ptotdebbna3 + argarchOriginal3.Pcantregbna3 + argarchOriginal3.PFiller;
                        argarchOriginal3 = null;
                        // The append flag is false, so if the chosen file already exists the new
                        // content replaces it.
                        My.MyProject.Computer.FileSystem.WriteAllText(guardar.FileName, Linea, false, System.Text.Encoding.ASCII);
                    }

                    // cantErr is set only inside the dialog branch, so on cancel the caller's
                    // value stays unchanged.
                    cantErr = lstLibroDiarioErrores.Count;
                }

                guardar = null;
                // This message also appears when the dialog is cancelled, with the total still
                // zero. {0:c} formats the total with the current culture's currency format.
                MessageBox.Show("Son " + Conversions.ToString(checked(lstLibroDiario.Count - lstLibroDiarioErrores.Count)) + " registros\r\nImporte total: " + string.Format("{0:c}", importe), "Atencion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // The ProjectData calls set and clear the Visual Basic error state. The progress
                // form is closed and only the message is shown, so no exception leaves this
                // method.
                ProjectData.SetProjectError(ex);
                frmArchivo.Close();
                MessageBox.Show(ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        // Archivo para Crédito Patagonia
        public void ArchivoBcoPatagonia(DateTime fechaVto, ref int cantErr, int nroSecuencia)
        {
            Form frmArchivo = new Form();
            var pb = new ProgressBar();
            var lblTexto = new Label();
            // A zero sequence is replaced by 1 before it is used in the file name.
            if (nroSecuencia == 0)
                nroSecuencia = 1;
            
            string Linea;
            decimal importe;
            int nroIntegrante;
            SaveFileDialog guardar;
            ArchivoBcoPatagonia cArchivoBcoPatagonia;

            try
            {
                guardar = new SaveFileDialog();
                importe = default;
                nroIntegrante = 0;
                guardar.CheckPathExists = true;
                guardar.AddExtension = true;
                guardar.ValidateNames = true;
                guardar.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                guardar.Title = @"Archivo Banco Patagonia                        ";
                // One ArchivoBcoPatagonia instance serves the header, every detail and the
                // trailer. cArchivoBcoPatagonia, argarchOriginal and argarchOriginal1 all point to
                // it, so setting them to null only drops the alias, and values set earlier stay on
                // later lines.
                var argcArchivoBcoPatagonia = new ArchivoBcoPatagonia();
                argcArchivoBcoPatagonia.FechaVtoDate = fechaVto;
                argcArchivoBcoPatagonia.fechaPresentacionDate = FechaHoy;
                // diaMes is ddMM taken from FechaHoy, so day 7 of month 3 gives "0703".
                string diaMes = FuncUtiles.CerosAIzq(Conversions.ToString(argcArchivoBcoPatagonia.fechaPresentacionDate.Day), 2, "0") + FuncUtiles.CerosAIzq(Conversions.ToString(argcArchivoBcoPatagonia.fechaPresentacionDate.Month), 2, "0");
                // The name is "ORI", then ddMM, then the unpadded sequence, then a dot and
                // OrigenComercial. For example, sequence 1 on that date gives "ORI07031." followed
                // by the origin code.
                guardar.FileName = "ORI" + diaMes + Conversions.ToString(nroSecuencia) + "." + argcArchivoBcoPatagonia.OrigenComercial;
                if (guardar.ShowDialog() == DialogResult.OK)
                {
                    frmArchivo = FuncUtiles.FormularioProgreso(ref pb, ref lblTexto);
                    pb.Maximum = lstLibroDiario.Count;
                    frmArchivo.Show();
                    cArchivoBcoPatagonia = argcArchivoBcoPatagonia;
                    // cuitEmpresa is set once here. Because the object is shared, it also ends
                    // every detail line.
                    cArchivoBcoPatagonia.cuitEmpresa = ClsVariablesSesion.Instancia.Empresa.cuit;
                    Linea = cArchivoBcoPatagonia.tipoNovedadEncabezado + cArchivoBcoPatagonia.cuitEmpresa + cArchivoBcoPatagonia.productoPrestacion + cArchivoBcoPatagonia.OrigenComercial + cArchivoBcoPatagonia.fechaPresentacion + FuncUtiles.CerosAIzq("", 12, " ") + cArchivoBcoPatagonia.razonSocial + FuncUtiles.CerosAIzq("", 120, " ");
                    Linea += Environment.NewLine;
                    cArchivoBcoPatagonia = null;
                    foreach (var r in lstLibroDiario)
                    {
                        ArchivoBcoPatagonia argarchOriginal = argcArchivoBcoPatagonia;
                        decimal impTotal, impDividido;
                        int cont;
                        string refNroCuota;

                        if (r.Entidad.lstEntidadCuenta.Count > 0)
                        {
                            // The same account choice as the Nación file applies, but it compares
                            // against this method's own bank code literal.
                            if (r.Entidad.lstEntidadCuenta.Count == 1)
                                argarchOriginal.cbuCliente = r.Entidad.lstEntidadCuenta.First();
                            else if (r.Entidad.lstEntidadCuenta.Find(x => Operators.CompareString(x.v_cbuBanco, "???", false)==0)!=null)
                                argarchOriginal.cbuCliente = r.Entidad.lstEntidadCuenta.Find(x => Operators.CompareString(x.v_cbuBanco, "???", false) == 0);
                            else
                                argarchOriginal.cbuCliente = r.Entidad.lstEntidadCuenta.First();
                            argarchOriginal.cuitCliente = r.Entidad.cuitOdni;
                            argarchOriginal.identificadorClientePagador_EntidadID = FuncUtiles.CerosAIzq(Conversions.ToString(r.Entidad.id), 8, "0");

                            // Si el importe supera el de la cuota, necesito dividirlo en cuotas
                            impDividido = Conversions.ToDecimal(parametro.GetValor("PATAGONIA IMPORTE CUOTA DIVIDIDO", "200", "Importe de la cuota cuando voy a dividir para el convenio patagonia"));
                            impTotal = r.v_Importe;
                            cont = 1;
                            refNroCuota = "";
                            // An amount of 450 with a threshold of 200 gives lines of 200, 200 and
                            // 50 with references "01-", "02-" and "03-" followed by the invoice
                            // id. An amount of exactly 400 gives two lines of 200.
                            while (decimal.Compare(impTotal, 0m) > 0)
                            {
                                if (decimal.Compare(impTotal, impDividido) > 0)
                                {
                                    argarchOriginal.importeDecimal = Math.Round(impDividido, 2);
                                }
                                else
                                {
                                    argarchOriginal.importeDecimal = Math.Round(impTotal, 2);
                                }

                                refNroCuota = FuncUtiles.CerosAIzq(Conversions.ToString(cont), 2, "0") + "-";
                                argarchOriginal.referenciaDebito_FacturaId = refNroCuota + r.Proceso.Factura.id;
                                Linea += argarchOriginal.tipoNovedadCuerpo + argarchOriginal.cuitCliente + argarchOriginal.cbuCliente.cbu + argarchOriginal.identificadorClientePagador_EntidadID + argarchOriginal.fechaVto + argarchOriginal.productoPrestacion + RellenarBlanco("", 15, true) + argarchOriginal.referenciaDebito_FacturaId + argarchOriginal.importe + argarchOriginal.tipoMoneda + RellenarBlanco("", 74, true) + argarchOriginal.cuitEmpresa;
                                Linea += Environment.NewLine;
                                // The full threshold is subtracted even after a smaller last
                                // piece, so impTotal drops to zero or below and the loop ends.
                                impTotal = decimal.Subtract(impTotal,impDividido);
                                cont = checked(cont + 1);
                                // nroIntegrante counts detail lines, not entries. The trailer
                                // count and the final message both use it.
                                nroIntegrante = checked(nroIntegrante + 1);
                            }

                            // Each entry's whole rounded amount is added once, which equals the
                            // sum of its instalment lines.
                            importe += Math.Round(r.v_Importe, 2);
                        }
                        else
                        {
                            lstLibroDiarioErrores.Add(r);
                        }

                        argarchOriginal = null;
                        pb.Value = checked(pb.Value + 1);
                        lblTexto.Text = "Generando Archivo: " + Math.Round(checked(pb.Value * 100) / (double)pb.Maximum, 0) + "%";
                        Application.DoEvents();
                    }

                    frmArchivo.Close();
                    // As with the Nación file, the trailer and the write happen only when at least
                    // one entry had an account. The trailer line ends without a newline.
                    if (lstLibroDiario.Count > lstLibroDiarioErrores.Count)
                    {
                        ArchivoBcoPatagonia argarchOriginal1 = argcArchivoBcoPatagonia;
                        // The line count is padded to 7 digits, and the total in cents to 15
                        // digits.
                        argarchOriginal1.cantidadCasos = FuncUtiles.CerosAIzq(Conversions.ToString(nroIntegrante), 7, "0");
                        argarchOriginal1.importeCasos = FuncUtiles.CerosAIzq(Conversions.ToString(Math.Round(importe * 100m, 0)).ToString(), 15, "0");
                        Linea += argarchOriginal1.tipoNovedadPie + argarchOriginal1.cantidadCasos + argarchOriginal1.importeCasos + RellenarBlanco("", 177, true);
                        argarchOriginal1 = null;
                        My.MyProject.Computer.FileSystem.WriteAllText(guardar.FileName, Linea, false, System.Text.Encoding.ASCII);
                    }

                    // As in the first method, cantErr is left unchanged when the dialog is
                    // cancelled.
                    cantErr = lstLibroDiarioErrores.Count;
                }

                guardar = null;
                // The count shown here is the number of lines written, so split entries count more
                // than once, unlike the entry count in the Nación message.
                MessageBox.Show("Son " + Conversions.ToString(nroIntegrante) + " registros\r\nImporte total: " + string.Format("{0:c}", importe), "Atencion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                frmArchivo.Close();
                MessageBox.Show(ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Pads with spaces through CerosAIzq, passing izq through unchanged. Callers pass an empty
        /// value to get blank filler of the given width.
        /// </summary>
        private string RellenarBlanco(string valor, int cantidad, bool izq)
        {
            return FuncUtiles.CerosAIzq(valor, cantidad, " ", izq);
        }
    }
}
