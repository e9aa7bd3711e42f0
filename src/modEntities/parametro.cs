using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace modEntities
{
    /// <summary>
    /// A named setting, stored with the others in parametros.xml in the current folder.
    /// </summary>
    public class parametro
    {
        private const string Archivo = "parametros.xml";

        public string nombre { get; set; }
        public string valor { get; set; }
        public string descripcion { get; set; }

        /// <summary>
        /// Returns the stored valor of that name. Where none is stored, stores one with
        /// valorDefecto and descripcion and returns valorDefecto.
        /// </summary>
        public string GetValor(string nombre, string valorDefecto, string descripcion)
        {
            var serializador = new XmlSerializer(typeof(List<parametro>));
            var lista = new List<parametro>();
            if (File.Exists(Archivo))
            {
                using (var archivo = File.OpenRead(Archivo))
                    lista = (List<parametro>)serializador.Deserialize(archivo);
            }

            var guardado = lista.Find(x => x.nombre == nombre);
            if (guardado != null)
                return guardado.valor;
            lista.Add(new parametro { nombre = nombre, valor = valorDefecto, descripcion = descripcion });
            using (var archivo = File.Create(Archivo))
                serializador.Serialize(archivo, lista);
            return valorDefecto;
        }
    }
}
