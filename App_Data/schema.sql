-- Tables and columns that the site's pages use, in SQL Server's types.
create table UserActivity (
    UserCode nvarchar(50),
    AccessDate datetime,
    LoginDateTime datetime,
    LogoutDateTime datetime,
    UserStatus nvarchar(20),
    IPAddress nvarchar(50)
)
go
create table TeachPersonDeatils (
    [GS _ No] nvarchar(50),
    [Staff Name] nvarchar(100),
    [PH-No] nvarchar(20),
    Present nvarchar(10),
    [Dept no] int,
    [Teacher Limit] int,
    [Start time] nvarchar(20),
    [End time] nvarchar(20),
    [Break from] nvarchar(20),
    [Break to] nvarchar(20),
    weekDepart nvarchar(50),
    weekOff nvarchar(50),
    staffCode nvarchar(20),
    [join date] datetime
)
go
create table timetable_Master (
    derescode nvarchar(50),
    staffapp nvarchar(50)
)
go
create table FT_FeeAllot (
    FeeAllotPK bigint identity(1,1) primary key,
    FeePK as cast(FeeAllotPK as bigint),
    LedgerFK bigint,
    FeeAmount decimal(18,2),
    PaidAmount decimal(18,2),
    BalAmount decimal(18,2),
    App_No bigint,
    FeeCategory int,
    FeeAllotDate datetime,
    FinYearFK bigint,
    BatchPK int,
    RefNo nvarchar(50)
)
go
create table FT_FinDailyTransaction (
    TransDailyPK bigint identity(1,1) primary key,
    App_No bigint,
    CreditAmount decimal(18,2),
    DebitAmount decimal(18,2),
    ExamMonth int,
    ExamYear int,
    LedgerFK bigint,
    TransType int,
    VoucherType int,
    VoucherNo nvarchar(50),
    TransDate datetime,
    Narration nvarchar(max),
    PayMode nvarchar(20),
    FinYearFK bigint,
    actual_Remark nvarchar(100),
    TransCode nvarchar(50),
    BatchYearFK int,
    GLPostFlag int,
    Day int,
    FeeAllotFK bigint
)
go
create table FM_HeaderMaster (
    HeaderPK bigint identity(1,1) primary key,
    HeaderMode int,
    CollegeCode nvarchar(20)
)
go
create table FM_FinBudget (
    LedgerFK bigint,
    LedgerPK as cast(LedgerFK as bigint),
    HeaderFK bigint,
    FinyearFK bigint,
    BatchYear int
)
go
create table Registration (
    App_No bigint,
    Roll_No nvarchar(50),
    CollegeCode nvarchar(20),
    delflag int,
    Exam_Flag nvarchar(20)
)
go
create table collinfo (
    college_code nvarchar(20),
    coll_acronymn nvarchar(50),
    siroff nvarchar(100),
    degree_code nvarchar(20)
)
go
create table FM_Finyearmaster (
    Finyearpk bigint identity(1,1) primary key,
    FinYearStart datetime,
    FinYearEnd datetime,
    CollegeCode nvarchar(20)
)
go
create table ItemMaster (
    ItemCode nvarchar(50)
)
go
create table Supplier (
    SupplierCode nvarchar(50),
    SupplierName nvarchar(100),
    Address nvarchar(200),
    City nvarchar(50),
    PhoneNo nvarchar(20),
    EmailID nvarchar(100)
)
go
create table SupplierMaster (
    SupplierCode nvarchar(50),
    SupplierName nvarchar(100),
    Address nvarchar(200),
    City nvarchar(50),
    PhoneNo nvarchar(20),
    EmailID nvarchar(100)
)
go
