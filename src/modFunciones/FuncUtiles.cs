using System.Windows.Forms;

namespace modFunciones
{
    public static class FuncUtiles
    {
        /// <summary>
        /// Pads valor with relleno to cantidad characters: on the left when izq, else on the right.
        /// </summary>
        public static string CerosAIzq(string valor, int cantidad, string relleno, bool izq = true)
        {
            return izq ? valor.PadLeft(cantidad, relleno[0]) : valor.PadRight(cantidad, relleno[0]);
        }

        /// <summary>
        /// Returns a small form, not yet shown, that holds lblTexto above pb.
        /// </summary>
        public static Form FormularioProgreso(ref ProgressBar pb, ref Label lblTexto)
        {
            var frm = new Form();
            frm.Text = "Procesando";
            frm.ClientSize = new System.Drawing.Size(360, 60);
            frm.FormBorderStyle = FormBorderStyle.FixedDialog;
            frm.ControlBox = false;
            frm.StartPosition = FormStartPosition.CenterScreen;
            lblTexto.Dock = DockStyle.Top;
            pb.Dock = DockStyle.Bottom;
            frm.Controls.Add(lblTexto);
            frm.Controls.Add(pb);
            return frm;
        }
    }
}
