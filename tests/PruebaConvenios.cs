using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using @base;
using modEntities;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Convenios.Tests
{
    /// <summary>
    /// Each test runs in a temporary folder of its own (parametros.xml lives in the current
    /// folder) and answers the job's dialogs as a user would.
    /// </summary>
    public abstract class PruebaConvenios : IDisposable
    {
        private readonly string carpetaAnterior = Environment.CurrentDirectory;
        protected readonly string Carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected readonly ClsConvenios Convenios = new ClsConvenios();
        protected string Salida => Path.Combine(Carpeta, "salida.txt");
        protected string NombrePropuesto;
        protected string Mensaje;

        protected PruebaConvenios()
        {
            Directory.CreateDirectory(Carpeta);
            // The save dialog opens on the desktop; Mono's refuses to save from a second dialog
            // whose desktop folder is missing, as it is on a machine with no session.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            Environment.CurrentDirectory = Carpeta;
            ClsVariablesSesion.Instancia.Empresa = new empresa { cuit = "30712345679" };
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = carpetaAnterior;
            Directory.Delete(Carpeta, true);
        }

        protected static entidad_cuenta Cuenta(string cbu, string tipo = "CAJA DE AHORRO")
        {
            return new entidad_cuenta { cbu = cbu, tipo = tipo };
        }

        protected static libro_diario Entrada(int id, string cuitOdni, decimal importe, params entidad_cuenta[] cuentas)
        {
            var entidad = new entidad { id = id, cuitOdni = cuitOdni, lstEntidadCuenta = cuentas.ToList() };
            return new libro_diario { v_Importe = importe, Entidad = entidad, Proceso = new proceso { Factura = new factura { id = 1000 + id } } };
        }

        /// <summary>
        /// Runs the job. The save dialog is answered with Salida, or cancelled when guardar is
        /// false; its proposed name goes to NombrePropuesto and the message's text to Mensaje.
        /// </summary>
        protected void Correr(Action job, bool guardar = true)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only the topmost dialog is answered: the save dialog waits under its overwrite question.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form != null)
                {
                    var controles = Controles(form).ToList();
                    var boton = controles.OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                    if (boton == null)
                    {
                        // Mono's message box draws its text itself: it is kept in a field of the form.
                        var campos = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                        Mensaje = string.Join("\n", campos.Where(c => c.FieldType == typeof(string)).Select(c => c.GetValue(form)));
                        form.BeginInvoke(new Action(controles.OfType<Button>().First(b => b.Text == "OK").PerformClick));
                        return;
                    }

                    var nombre = controles.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    NombrePropuesto = nombre.Text;
                    if (!guardar)
                        boton = controles.OfType<Button>().First(b => b.Text == "Cancel");
                    nombre.Text = Salida;
                    form.BeginInvoke(new Action(boton.PerformClick));
                }
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static IEnumerable<Control> Controles(Control padre)
        {
            return padre.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controles(c)));
        }
    }
}
