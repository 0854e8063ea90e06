// Hardware type of a unit, as the server reports it. The numbers noted in BusinessObjects.Unit
// (32, 34, 35, 41, 45, 57-59, 64, 67, 69, 71, 75, 77, 125) are kept; the other members are
// numbered in order in the free ranges.
namespace SystemResources.Unit
{
    public enum UnitType
    {
        // Readers
        Ac11C = 1,
        Ac11Cv3,
        Ac12Cv3,
        Ac12C,
        Ac11Cpkt,
        AcGala,
        Ac40C,
        Ac41C,
        Ac42C,
        Ac43C,
        Ac44C,
        Ac45C,
        Ac11Bs,
        Ac12Bs,
        Ac13Bs,
        Ac14Bs,
        Ac15Bs,
        Ac11Be,
        Ac12Be,
        Ac13Be,
        Ac14Be,
        Ac15Be,
        AcUni,

        // Service units
        VisitorPc2Pc4 = 24,
        VisitorPc6Pc8,
        VisitorPc10Pc12,
        VisitorBc3Bc4,
        VisitorBc6Bc8,
        VisitorBc10Bc12,
        VisitorBc20Bc24,
        VisitorAj,

        CentralUnit = 32,
        McCentralUnit = 34,
        ACS = 35,
        O80 = 41,
        H2010 = 45,
        Visiolink4_20 = 57,
        Visiolink10_36 = 58,
        Visiolink24_72 = 59,
        RPLAN = 64,
        RWThanos = 67,
        Io69 = 69,
        Io74 = 70,
        RPlanBelgium = 71,
        OpuMrTicket = 75,
        OpuBsGala = 77,
        Crossactor = 125
    }
}
