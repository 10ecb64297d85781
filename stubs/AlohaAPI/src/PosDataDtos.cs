// Stand-in for the POS front-of-house API's data DTOs (namespace Aloha) that IAlohaData returns for a
// configuration or check query: only the members that the parts read.
using System;
using System.Collections.Generic;

namespace Aloha
{
    [Serializable]
    public partial class EmployeeDto : ProtoBufferIdDto<EmployeeDto>
    {
    }

    [Serializable]
    public class EmployeeCollectionDto : ProtoBufferCollectionDto<EmployeeCollectionDto, EmployeeDto>
    {
    }

    [Serializable]
    public partial class CompTypeDto : ProtoBufferIdDto<CompTypeDto>
    {
    }

    [Serializable]
    public class CompTypeCollectionDto : ProtoBufferCollectionDto<CompTypeCollectionDto, CompTypeDto>
    {
    }

    [Serializable]
    public partial class OrderModeDto : ProtoBufferIdDto<OrderModeDto>
    {
    }

    [Serializable]
    public class OrderModeCollectionDto : ProtoBufferCollectionDto<OrderModeCollectionDto, OrderModeDto>
    {
    }

    [Serializable]
    public partial class TableDto : ProtoBufferIdDto<TableDto>
    {
    }

    [Serializable]
    public partial class ItemDto : ProtoBufferIdDto<ItemDto>
    {
    }

    [Serializable]
    public class ItemCollectionDto : ProtoBufferCollectionDto<ItemCollectionDto, ItemDto>
    {
    }

    [Serializable]
    public partial class TenderDto : ProtoBufferIdDto<TenderDto>
    {
    }

    [Serializable]
    public class TenderCollectionDto : ProtoBufferCollectionDto<TenderCollectionDto, TenderDto>
    {
    }

    [Serializable]
    public partial class PromoTypeDto : ProtoBufferIdDto<PromoTypeDto>
    {
    }

    [Serializable]
    public class PromoTypeCollectionDto : ProtoBufferCollectionDto<PromoTypeCollectionDto, PromoTypeDto>
    {
    }

    [Serializable]
    public partial class PromoDto : ProtoBufferIdDto<PromoDto>
    {
    }

    [Serializable]
    public partial class ModifierCodeDto : ProtoBufferIdDto<ModifierCodeDto>
    {
    }

    [Serializable]
    public class ModifierCodeCollectionDto : ProtoBufferCollectionDto<ModifierCodeCollectionDto, ModifierCodeDto>
    {
    }

    [Serializable]
    public partial class LaborCategoryDto : ProtoBufferIdDto<LaborCategoryDto>
    {
    }

    [Serializable]
    public class LaborCategoryCollectionDto : ProtoBufferCollectionDto<LaborCategoryCollectionDto, LaborCategoryDto>
    {
    }

    [Serializable]
    public partial class HouseAccountDto : ProtoBufferIdDto<HouseAccountDto>
    {
    }

    [Serializable]
    public class HouseAccountCollectionDto : ProtoBufferCollectionDto<HouseAccountCollectionDto, HouseAccountDto>
    {
    }

    [Serializable]
    public partial class ExceptionModifierGroupDto : ProtoBufferIdDto<ExceptionModifierGroupDto>
    {
    }

    [Serializable]
    public class ExceptionModifierGroupCollectionDto : ProtoBufferCollectionDto<ExceptionModifierGroupCollectionDto, ExceptionModifierGroupDto>
    {
    }

    [Serializable]
    public partial class TableDefinitionDto : ProtoBufferIdDto<TableDefinitionDto>
    {
    }

    [Serializable]
    public partial class ScreenDto : ProtoBufferIdDto<ScreenDto>
    {
    }

    [Serializable]
    public class ScreenCollectionDto : ProtoBufferCollectionDto<ScreenCollectionDto, ScreenDto>
    {
    }

    [Serializable]
    public partial class ReasonCodeDto : ProtoBufferIdDto<ReasonCodeDto>
    {
    }

    [Serializable]
    public class ReasonCodeCollectionDto : ProtoBufferCollectionDto<ReasonCodeCollectionDto, ReasonCodeDto>
    {
    }

    [Serializable]
    public partial class QueueDto : ProtoBufferIdDto<QueueDto>
    {
    }

    [Serializable]
    public class QueueCollectionDto : ProtoBufferCollectionDto<QueueCollectionDto, QueueDto>
    {
    }

    [Serializable]
    public partial class QuantityPriceDto : ProtoBufferIdDto<QuantityPriceDto>
    {
    }

    [Serializable]
    public class QuantityPriceCollectionDto : ProtoBufferCollectionDto<QuantityPriceCollectionDto, QuantityPriceDto>
    {
    }

    [Serializable]
    public partial class PaymentDto : ProtoBufferIdDto<PaymentDto>
    {
    }

    [Serializable]
    public partial class PanelDto : ProtoBufferIdDto<PanelDto>
    {
    }

    [Serializable]
    public class PanelCollectionDto : ProtoBufferCollectionDto<PanelCollectionDto, PanelDto>
    {
    }

    [Serializable]
    public partial class PackagePromoDto : ProtoBufferIdDto<PackagePromoDto>
    {
    }

    [Serializable]
    public class PackagePromoCollectionDto : ProtoBufferCollectionDto<PackagePromoCollectionDto, PackagePromoDto>
    {
    }

    [Serializable]
    public partial class ModifierGroupDto : ProtoBufferIdDto<ModifierGroupDto>
    {
    }

    [Serializable]
    public class ModifierGroupCollectionDto : ProtoBufferCollectionDto<ModifierGroupCollectionDto, ModifierGroupDto>
    {
    }

    [Serializable]
    public partial class MenuDto : ProtoBufferIdDto<MenuDto>
    {
    }

    [Serializable]
    public class MenuCollectionDto : ProtoBufferCollectionDto<MenuCollectionDto, MenuDto>
    {
    }

    [Serializable]
    public partial class JobCodeDto : ProtoBufferIdDto<JobCodeDto>
    {
    }

    [Serializable]
    public class JobCodeCollectionDto : ProtoBufferCollectionDto<JobCodeCollectionDto, JobCodeDto>
    {
    }

    [Serializable]
    public partial class ItemCategoryDto : ProtoBufferIdDto<ItemCategoryDto>
    {
    }

    [Serializable]
    public class ItemCategoryCollectionDto : ProtoBufferCollectionDto<ItemCategoryCollectionDto, ItemCategoryDto>
    {
    }

    [Serializable]
    public partial class DrawerDto : ProtoBufferIdDto<DrawerDto>
    {
    }

    [Serializable]
    public class DrawerCollectionDto : ProtoBufferCollectionDto<DrawerCollectionDto, DrawerDto>
    {
    }

    [Serializable]
    public partial class DayPartDto : ProtoBufferIdDto<DayPartDto>
    {
    }

    [Serializable]
    public class DayPartCollectionDto : ProtoBufferCollectionDto<DayPartCollectionDto, DayPartDto>
    {
    }

    [Serializable]
    public partial class ButtonDto : ProtoBufferIdDto<ButtonDto>
    {
    }

    [Serializable]
    public class ButtonCollectionDto : ProtoBufferCollectionDto<ButtonCollectionDto, ButtonDto>
    {
    }

    [Serializable]
    public partial class AccessLevelDto : ProtoBufferIdDto<AccessLevelDto>
    {
    }

    [Serializable]
    public class AccessLevelCollectionDto : ProtoBufferCollectionDto<AccessLevelCollectionDto, AccessLevelDto>
    {
    }

    [Serializable]
    public partial class SubMenuDto : ProtoBufferIdDto<SubMenuDto>
    {
    }

    [Serializable]
    public class SubMenuCollectionDto : ProtoBufferCollectionDto<SubMenuCollectionDto, SubMenuDto>
    {
    }

    [Serializable]
    public partial class EntryDto : ProtoBufferIdDto<EntryDto>
    {
    }
}
