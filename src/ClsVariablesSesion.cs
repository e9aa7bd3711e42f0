using modEntities;

namespace @base
{
    /// <summary>
    /// The values of the running session, such as the company it works for.
    /// </summary>
    public class ClsVariablesSesion
    {
        public static ClsVariablesSesion Instancia { get; } = new ClsVariablesSesion();

        public empresa Empresa { get; set; }
    }
}
