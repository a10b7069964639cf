-- Tables of this part of the back office (PostgreSQL; the SQL Server stand-in serves them to the pages).

-- Users, their last company and segment (sign-in)
create table tbl_master_user (
    user_id integer primary key,
    user_name varchar(100),
    user_loginId varchar(50) unique,
    user_password varchar(100),
    user_group integer,
    user_branchHierarchy varchar(200)
);
create table tbl_trans_Lastsegment (
    ls_userId integer references tbl_master_user(user_id),
    ls_lastCompany varchar(20),
    ls_lastSegment integer,
    ls_lastFinYear varchar(20)
);

-- Company, exchanges and segments
create table tbl_master_company (
    cmp_internalId varchar(20) primary key,
    cmp_Name varchar(200)
);
create table tbl_master_exchange (
    exh_cntId varchar(20) primary key,
    exh_shortName varchar(20)
);
create table tbl_master_segment (
    seg_id integer primary key,
    seg_name varchar(50)
);
create table tbl_master_companyExchange (
    exch_internalId integer primary key,
    exch_compId varchar(20),
    exch_exchId varchar(20),
    exch_segmentId varchar(20),
    exch_membershipType varchar(50),
    exch_TMCode varchar(20),
    exch_ExpiryDate timestamp,
    exch_LockTradeDate timestamp
);
create table Master_Settlements (
    Settlements_ID serial primary key,
    Settlements_ExchangeSegmentID integer,
    Settlements_Number varchar(7),
    Settlements_TypeSuffix varchar(1),
    Settlements_StartDateTime timestamp,
    Settlements_EndDateTime timestamp,
    Settlements_FundsPayin timestamp
);
