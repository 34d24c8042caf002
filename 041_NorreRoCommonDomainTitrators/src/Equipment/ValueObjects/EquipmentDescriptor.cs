/*
 * Defines a value object that pairs one equipment type with the component types it may be used to
 * test by default. A fixed set of predefined descriptors is exposed as static fields, each built
 * through the private Create factory. Static fields initialise in textual order, but none depends
 * on another, so their order does not matter. Construction is closed to outside code, so every
 * instance comes through Create.
 */
using System;
using System.Collections.Generic;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;

public class EquipmentDescriptor : CSharpFunctionalExtensions.ValueObject
{
    #region Публичные поля

    /// <summary>
    /// Each predefined descriptor lists the component types it covers;
    /// DSensCoulometerBoardDigitalMultimeter, for example, lists two.
    /// </summary>
    public static readonly EquipmentDescriptor Micrometer =
        Create(EquipmentType.Micrometer, ComponentType.BuretteDrive);

    public static readonly EquipmentDescriptor DSensCoulometerBoardDigitalMultimeter =
        Create(EquipmentType.DigitalMultimeter, ComponentType.CoulometerBoard, ComponentType.DSens);

    #endregion


    /// <summary>
    /// Private, so only code inside this class can create instances, even though the properties
    /// have init setters.
    /// </summary>
    private EquipmentDescriptor()
    {
    }


    public static readonly EquipmentDescriptor DSensDigitalMultimeter =
        Create(EquipmentType.DigitalMultimeter, ComponentType.DSens);

    #region Публичные свойства

    public static readonly EquipmentDescriptor ResistorBox =
        Create(EquipmentType.ResistorBox, ComponentType.DSens);

    /// <summary>
    /// Список типов компонентов, для поверок которых по умолчанию допутимо использование данного оборудования.
    /// </summary>
    public IReadOnlyCollection<ComponentType> ComponentTypes { get; init; }

    /// <summary>
    /// Тип оборудования.
    /// </summary>
    public EquipmentType EquipmentType { get; init; }

    #endregion

    #region Частные методы

    /// <summary>
    /// Every predefined descriptor goes through here, so a None type would throw while the
    /// static fields initialise and make the whole class unusable.
    /// </summary>
    private static EquipmentDescriptor Create(EquipmentType type, params ComponentType[] componentTypes)
    {
        if (type == EquipmentType.None)
            throw new ArgumentException($"Parameter {nameof(type)} cannot be {EquipmentType.None}");
        // The params array itself is stored as the read-only collection;
        // Create(EquipmentType.Micrometer, ComponentType.BuretteDrive) yields a one-element list.
        return new EquipmentDescriptor {ComponentTypes = componentTypes, EquipmentType = type};
    }

    #endregion

    public static readonly EquipmentDescriptor Balance =
        Create(EquipmentType.Balance, ComponentType.Burette);

    #region Наследуемые члены

    /// <summary>
    /// Each yielded value is compared with Equals, so ComponentTypes is matched as a single object
    /// rather than element by element.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return ComponentTypes;

        yield return EquipmentType;
    }

    #endregion

    public static readonly EquipmentDescriptor ReferenceBurette =
        Create(EquipmentType.ReferenceBurette, ComponentType.Burette);

    public static readonly EquipmentDescriptor GeneratorInterfaceTester =
        Create(EquipmentType.GeneratorInterfaceTester, ComponentType.CoulometerBoard);
}
