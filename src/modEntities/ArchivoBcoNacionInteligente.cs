namespace modEntities
{
    /// <summary>
    /// The fields of the Banco Nación file's lines: header (E), detail (C) and trailer (P).
    /// </summary>
    public class ArchivoBcoNacionInteligente
    {
        public string EtipoRegistro, Ecasa1, Eproducto1, Ecuenta1, Emoneda, Eid1, Esec1, Efechatop1, Ebna1, EFiller;
        public string Ctiporeg2, Csubctacl2, Csistctacl2, Cctacl2, Cimporte2, Cfechavto2, Cestado2, Cdescrech2, Cconcdeb2NroFactura, CFiller;
        public string Ptiporeg3, Ptotdeb3, Pcantregd3, ptotdebbna3, Pcantregbna3, PFiller;
    }
}
