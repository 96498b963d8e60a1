/*
 * Wraps AutoMapper's static Mapper so that it is configured once, on first use, with the app's
 * maps between SQL, local, UI, DTO and business-object models. Each Map overload checks
 * _isConfigured and calls Configure if needed. Configure takes lockObject and checks the flag
 * again, so Mapper.Initialize runs only once even when threads race on the first mapping. Inside
 * this namespace the alias System names Models.SQL, not the framework namespace.
 */
using System.Collections.Generic;
using System.Reflection;
using AutoMapper.Configuration;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex
{
    using MObject = TelnoTor.Mobile.BusinessObjects;
    using Local = TelnoTor.Mobile.MelleMex.Models.Local;
    using SQL = TelnoTor.Mobile.MelleMex.Models.SQL;
    using System = TelnoTor.Mobile.MelleMex.Models.SQL;
    using UI = TelnoTor.Mobile.MelleMex.Models.UI;

    public class AutoMapper
    {
        /// <summary>
        /// Read without the lock on the Map fast path, and written only inside the lock after
        /// initialization has returned.
        /// </summary>
        private static bool _isConfigured;

        public static void Configure()
        {
            lock (lockObject)
            {
                if (_isConfigured) return;

                ConfigureUserMapping();
                // Set only after ConfigureUserMapping returns, so if initialization throws, the
                // flag stays false and the next Map call tries again.
                _isConfigured = true;
            }
        }

        private static void
            ConfigureUserMapping() =>
            global::AutoMapper.Mapper.Initialize(
                cfg =>
                {
                    // A property takes part in mapping when its getter is public or virtual, so
                    // properties with non-public virtual getters are mapped as well.
                    cfg.ShouldMapProperty = p => p.GetMethod.IsPublic || p.GetMethod.IsVirtual;
                    // Only public extension methods take part in flattening: the private generic ones
                    // that System.Linq holds on net10.0 fail to bind for a string or list member whose
                    // name begins a destination member's (Authority -> AuthorityLevel).
                    ((List<MethodInfo>)((IProfileConfiguration)cfg).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);
                    
                    // System here is the alias for Models.SQL, so the source type is the SQL
                    // request-tracking model.
                    cfg.CreateMap<System.RequestTrackRecordModel, ClientLogItem>();

                    // The same UI zone template model has maps to two destination types; the
                    // caller's TDestination picks which one applies.
                    cfg.CreateMap<UI.ZoneTemplateUiModel, Local.ZoneTemplateItemLocal>();
                    cfg.CreateMap<UI.ZoneTemplateUiModel, ZoneTemplateItemColored>();

                    cfg.CreateMap<MobileContactInfo, SiteContactModel>();
                    cfg.CreateMap<MobileContactInfo, ContactModel>();
                    cfg.CreateMap<PhoneInfo, PhoneInfoModel>();
                    cfg.CreateMap<SQL.SiteJobModel, MObject.SiteJob>();

                    // Paired maps in both directions let a part be turned into its UI model and
                    // written back after editing.
                    cfg.CreateMap<JobPartModel, UI.JobPartUiModel>();
                    cfg.CreateMap<UI.JobPartUiModel, JobPartModel>();
                    cfg.CreateMap<JobMessage,UI.JobMessageUiModel>();
                    cfg.CreateMap<JobResolutionModel, UI.JobResolutionUiModel>();
                    cfg.CreateMap<SelectedJobResolutionModel, UI.JobResolutionSelectedUiModel>();
                    cfg.CreateMap<TechJobModel, UI.TechJobUiModel>();
                    cfg.CreateMap<TechJobModel, TechJob>();
                    cfg.CreateMap<TimeOffAppointment, TimeOffAppointmentModel>();
                    cfg.CreateMap<TimeOffAppointmentModel, UI.TimeOffAppointmentUiModel>();
                    cfg.CreateMap<UI.TimeOffAppointmentUiModel, TimeOffAppointmentModel>();
                    cfg.CreateMap<TechPortal.Common.Models.SystemDetailItem, UI.SystemDetailUiModel>();
                    cfg.CreateMap<EquipmentLocationModel, UI.ZoneEquipmentLocationUiModel>();
                    cfg.CreateMap<JobPaymentModel, UI.JobPaymentUiModel>();
                    // Maps from a type to itself let the two-argument Map copy property values
                    // from one instance onto an existing one of the same type.
                    cfg.CreateMap<UI.TimeCardSummaryUiModel, UI.TimeCardSummaryUiModel>();
                    cfg.CreateMap<ImageCategoryModel, UI.ImageCategoryUiModel>();
                    cfg.CreateMap<ImageDescriptionModel, UI.ImageDescriptionUiModel>();
                    cfg.CreateMap<AppVersionInfo, UI.AppVersionInfoUiModel>();
                    cfg.CreateMap<TimeRecordDto, UI.TimeRecordUiModel>();

                    cfg.CreateMap<SiteNoteModel, UI.SiteNoteUIModel>();
                    cfg.CreateMap<ResolutionModel, UI.ResolutionUiModel>();
                    cfg.CreateMap<UI.ResolutionUiModel, ResolutionModel>();
                    // The UI Id is taken from SelectedResolutionId, so the UI model carries the
                    // resolution's id rather than the selection row's own Id.
                    cfg.CreateMap<SelectedResolutionModel, UI.ResolutionUiModel>()
                        .ForMember(dest => dest.Id,
                        opt => opt.MapFrom(source => source.SelectedResolutionId));
                    // Reverse direction: a ResolutionModel with Id 12 becomes a
                    // SelectedResolutionModel with SelectedResolutionId 12 and Id 0, so the
                    // resolution's id is never copied into the selection's own Id.
                    cfg.CreateMap<ResolutionModel, SelectedResolutionModel>()
                       .ForMember(dest => dest.SelectedResolutionId,
                           opt => opt.MapFrom(source => source.Id))
                      .ForMember(dest => dest.Id,
                          opt => opt.MapFrom(source => 0));
                    // Key becomes Code and Value becomes Description, because the two types use
                    // different names for the pair.
                    cfg.CreateMap<KeyValue, DocumentCodeModel>()
                      .ForMember(dest => dest.Description,
                          opt => opt.MapFrom(source => source.Value))
                      .ForMember(dest => dest.Code,
                          opt => opt.MapFrom(source => source.Key));

                    //JHA
                    cfg.CreateMap<JhaFormDto, JhaFormModel>();
                    cfg.CreateMap<JhaFormModel, JhaFormDto>();
                    // These self-maps let JHA form, equipment, hazard and protective-equipment
                    // objects be copied onto existing instances of the same type.
                    cfg.CreateMap<JhaFormModel, JhaFormModel>();
                    cfg.CreateMap<UI.JhaFormProtectiveEquipmentModel, UI.JhaFormProtectiveEquipmentModel>();
                    cfg.CreateMap<UI.JhaFormTaskHazardModel, UI.JhaFormTaskHazardModel>();
                    cfg.CreateMap<JhaFormEquipmentItem, UI.JhaFormEquipmentItemUiModel>();
                    cfg.CreateMap<UI.JhaFormEquipmentItemUiModel, JhaFormEquipmentItem>();
                    cfg.CreateMap<JhaFormEquipmentItem, JhaFormEquipmentItem>();
                    cfg.CreateMap<UI.JhaFormEquipmentItemUiModel, UI.JhaFormEquipmentItemUiModel>();

                    //Lifts
                    cfg.CreateMap<LiftInspectionDocSqlModel, LiftInspectionDoc>();
                    cfg.CreateMap<LiftInspectionDoc, LiftInspectionDocSqlModel>();
                    cfg.CreateMap<LiftInspectionDocSqlModel, UI.LiftInspectionDocModel>();
                    cfg.CreateMap<UI.LiftInspectionDocModel, LiftInspectionDocSqlModel>();

                    //System Approvals
                    cfg.CreateMap<SystemApprovalSqlModel, SystemApproval>();
                    cfg.CreateMap<SystemApproval, SystemApprovalSqlModel>();

                    cfg.CreateMap<JobHistoryModel, UI.JobHistoryUiModel>();
                    cfg.CreateMap<UI.JobHistoryUiModel, JobHistoryModel>();
                    
                    //Coc
                    cfg.CreateMap<TechPortal.Common.Models.CocForm, CocFormSqlModel>();
                    cfg.CreateMap<CocFormSqlModel, TechPortal.Common.Models.CocForm>();
                    cfg.CreateMap<CocFormListItemModel, UI.CocFormListItemUiModel>();

                    cfg.CreateMap<JobRequestModel, JobRequestUiModel>();
                    cfg.CreateMap<TechMessageModel, UI.TechMessageUiModel>();
                    cfg.CreateMap<SystemInfoModel, UI.SystemInfoUiModel>();
                    cfg.CreateMap<UI.SystemInfoUiModel, SystemInfoModel>();
                    cfg.CreateMap<VendorSupportLinkModel, UI.VendorSupportLinkUiModel>();
                });

        /// <summary>
        /// The destination type comes from the type argument and the map is chosen by the runtime
        /// type of source; a pair with no map registered above makes AutoMapper throw.
        /// </summary>
        public static TDestination Map<TDestination>(object source)
        {
            if (!_isConfigured) Configure();

            return global::AutoMapper.Mapper.Map<TDestination>(source);
        }

        /// <summary>
        /// Copies values into an existing destination instance instead of creating a new one.
        /// </summary>
        public static void Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            if (!_isConfigured) Configure();

            global::AutoMapper.Mapper.Map(source, destination);
        }

        /// <summary>
        /// Being a static field initializer, this runs before any static method here can run, so
        /// declaring it after its users is harmless.
        /// </summary>
        private static readonly object lockObject = new object();
    }
}
