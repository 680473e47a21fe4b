using System;
using System.Runtime.Serialization;

namespace SolleRio.DataModel
{
    public enum ApprovalState
    {
        /// <summary>
        /// Zero is the default, so an unset field reads as None rather than a decision.
        /// </summary>
        None = 0,
        Approved = 1,
        Declined = 2,
    }
    /// <summary>
    /// Type of the activity. Could be used to identify appointments, tasks and 
    /// business process activities.
    /// </summary>
    public enum BusinessActivityType
    {
        /// <summary>
        /// Plain activity.
        /// </summary>
        Activity,
        /// <summary>
        /// A calendar appointment.
        /// </summary>
        Appointment,
        /// <summary>
        /// A task (scheduled activity).
        /// </summary>
        Task,
    }

    /// <summary>
    /// The level of importance for a lead or an opportunity.
    /// </summary>
    public enum BusinessImportantType
    {
        None,
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Indicates the current status of an opportunity
    /// </summary>
    public enum BusinessOpportunityStatus
    {
        Open,
        InProgress,
        Closed
    }

    /// <summary>
    /// Indicates the current relationship with a customer
    /// </summary>
    public enum BusinessRelationType
    {
        Lead,
        Prospect,
        Customer
    }

    public enum ChannelEntryType
    {
        Catalog,
        Product
    }

    /// <summary>
    /// Orientation when viewing a dashboard
    /// </summary>
    public enum DashboardOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>
    /// Describes what type of relation a report or dashboard has to data objects
    /// </summary>
    public enum DashboardType
    {
        None,
        Entity,
        Global
    }

    public enum DeliveryModeType
    {
        /// <summary>
        /// None is pinned to zero, and the rest follow implicitly as 1, 2 and 3; inserting a member
        /// renumbers those after it.
        /// </summary>
        None = 0,
        Pickup,
        Delivery,
        Place
    }

    /// <summary>
    /// Values are explicit, so member order can change without altering stored numbers.
    /// </summary>
    public enum EmployeeHierachyType
    {        
        Unknown = 0,
        Leader = 1,
        Intermediary = 2,
        Owner = 3,
    }
    public enum GatewayDataType
    {
        /// <summary>
        /// Prepared is zero, so an uninitialised field means prepared data rather than live.
        /// </summary>
        Prepared = 0,
        Live = 1
    }

    public enum GatewayRunStatus
    {
        /// <summary>
        /// None at zero means no run outcome has been recorded yet.
        /// </summary>
        None = 0,
        Completed = 1,
        Error = 2,
        TimeoutError = 3
    }

    public enum GenderType
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    public enum ItemType
    {
        Product,
        Material,
        Service
    }

    public enum LineStatus
    {
        None,
        Created,
        Signed,
        Approved,
        Invoiced
    }

    /// <summary>
    /// Unknown at zero keeps a missing payment type distinct from a real one.
    /// </summary>
    public enum PaymentTransactionType
    {
        Unknown = 0,
        Contract = 1,
        Creditcard = 2,
        MobilePay = 3,
    }

    public enum PriceLineType
    {
        Table,
        Group
    }

    public enum PriorityType
    {
        A,
        B,
        C
    }

    /// <summary>
    /// Only this enum is a data contract, so its members serialize by name; renaming a member
    /// changes the wire value.
    /// </summary>
    [DataContract]
    public enum ProductionStatus
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Scheduled = 1,
        [EnumMember]
        Started = 2,
        [EnumMember]
        Finished = 3
    }

    public enum ProjectFinancialType
    {
        None = 0,
        Internal = 1,
        Fixed = 2,
        TimeAndMaterial = 3,
    }

    public enum ProjectPlanningMode
    {
        Tasks = 0,
        Project = 1,
    }

    /// <summary>
    /// Indicates the level in the project structure
    /// </summary>
    public enum ProjectStructureType
    {
        Open,
        SubProjectsOnly,
        RootProject,
        Closed
    }

    /// <summary>
    /// Identifies the type of report. A report could either be global or entity based.
    /// </summary>
    public enum ReportType
    {
        None,
        Entity,
        Global
    }

    public enum ResourceType
    {
        None,
        Machine,
        Equipment,
        Tool,
        Facility,
        Personnel,
        Asset
    }

    public enum SalesABC
    {
        None,
        A,
        B,
        C
    }

    public enum SalesOrderStatus
    {
        Open,
        InProgress,
        Closed,
        Pick_Pack,
        Delivery
    }

    public enum SequenceMode
    {
        Append,
        New
    }

    public enum TaskStatus
    {
        None,
        InPlanning,
        Executed,
        Cancelled,
        Closed
    }

    public enum TimeRegistrationType
    {
        Hour,
        Day
    }

    public enum TimeRoundingType
    {
        /// <summary>
        /// Values have no explicit numbers, so NONE is zero and the rest follow in order;
        /// reordering changes stored values.
        /// </summary>
        NONE, M15, M30, M45, M60
    }

    public enum TimeType
    {
        Direct,
        InDirect,
        PunchClock
    }

    public enum WeekDays
    {
        /// <summary>
        /// The first seven members keep the numbering of System.DayOfWeek, Sunday being zero; the
        /// combined values follow from seven onwards.
        /// </summary>
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        /// <summary>
        /// These are single values, not bit flags, so they cannot be combined with the individual
        /// days.
        /// </summary>
        AllWeekDays,
        Weekends,
        AllDays
    }

    /// <summary>
    /// Describes if the WorkCenter have a primary or secondary priority
    /// </summary>
    public enum WorkCenterPriority
    {
        None,
        Primary,
        Secondary
    }
}
