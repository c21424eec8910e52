/// <summary>
/// Enumerations naming prop kinds, inventory items, research levels, fluids and pipe types; the
/// prototype tables are built by iterating them, and Utils.displayName turns member names into
/// shown text. InventoryItemPrototypeId.None means no item: the input actions skip charging or
/// giving an item when they meet it.
/// </summary>
public enum PropPrototypeId
{
    BioVat,
    BoxCrate,
    BrokenPipe,
    CanisterRack,
    Cauldron,
    CollectableCarbine,
    CollectableComponent,
    CollectableDrone,
    CollectableGeneric,
    CollectableGreenSlate,
    CollectableHackSpike,
    CollectableOverrideModule,
    CollectablePlasmaCell,
    CollectablePowerCell,
    CollectableRifle,
    CollectableStruct,
    Congealer,
    Consolidator,
    DoorGarageItem,
    DoorHatch,
    DoorMaint,
    DoorSingleGlass,
    DoorSingleItem,
    EndGoalSink,
    Fabricator,
    FoamGen,
    IntermediatePipeSphere,
    JunkObject,
    LifeSupport,
    Locker,
    Loom,
    LootablePanel,
    MachineMaker,
    MatterSource,
    NanitePress,
    OverheadLocker,
    OxyRack,
    PipePassThrough,
    PipePuzzle,
    Platform,
}

public enum InventoryItemPrototypeId
{
    None,
    Obtainium,
    GreenSlate,
    DisintegratorCharge,
    HackSpike,
    OverrideModule,
    Component,
    PowerCell,
    PlasmaCell,
    Struct,
}

public enum ResearchId
{
    Base,
    SectorAccess,
}

public enum FluidPrototypeId
{
    Matter,
}

public enum PipeType
{
    Normal,
}
