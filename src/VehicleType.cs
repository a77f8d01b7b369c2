/// <summary>
/// The garage's vehicles, in the order of the game's levels: level N is driven by the N-th.
/// </summary>
public enum VehicleType
{
    Porsche_Cayman,
    MB_GKlasse,
    Chevy_Corvette,
    Suzuki_Vitara,
    Lincoln,
    Jeep_Grand_Cherokee,
    Mustang,
    Chrysler_Prowler,
    BMW_6er_Gran_Coupe,
    McLaren_570S,
    Mercedes_S600,
    Airport_Bus,
    Weekend_Warrior,
    Ferrari_F40,
    New_York_Bus,
    BMWi8,
    GMC_Savana,
    Jeep_Wrangler,
    Knaus_Camper,
    Mini_Cooper_Rally
}
