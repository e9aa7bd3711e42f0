using System.Collections.Generic;
using modEntities;

namespace @base
{
    public partial class ClsConvenios
    {
        /// <summary>The journal entries that the bank files are built from.</summary>
        public List<libro_diario> lstLibroDiario { get; set; } = new List<libro_diario>();

        /// <summary>The entries left out of a file because their customer has no bank account.</summary>
        public List<libro_diario> lstLibroDiarioErrores { get; set; } = new List<libro_diario>();
    }
}
