-- JwPlanner database, revision 1: DbHelper.DoMigration takes it to revision 8 on first start.
CREATE TABLE Event (
  EventId        varchar(32) PRIMARY KEY NOT NULL UNIQUE,
  RecurringType  smallint NOT NULL DEFAULT 0,
  EventType      smallint NOT NULL DEFAULT 0,
  Hour           smallint,
  Minute         smallint,
  Title          nvarchar(128) NOT NULL,
  ContactId      integer,
  ContactName    nvarchar(64),
  StartDate      date DEFAULT CURRENT_DATE,
  FinishDate     date,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE EventOnce (
  EventId        varchar(32) NOT NULL,
  Date           date NOT NULL,
  Activated      boolean NOT NULL DEFAULT 1,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE EveryDay (
  EventId        varchar(32) NOT NULL,
  Completed      datetime,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE EveryWeek (
  EventId        varchar(32) NOT NULL,
  Su boolean NOT NULL DEFAULT 0, Mo boolean NOT NULL DEFAULT 0, Tu boolean NOT NULL DEFAULT 0, We boolean NOT NULL DEFAULT 0,
  Th boolean NOT NULL DEFAULT 0, Fr boolean NOT NULL DEFAULT 0, Sa boolean NOT NULL DEFAULT 0,
  Completed      datetime,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE EveryMonth (
  EventId        varchar(32) NOT NULL,
  Day            smallint,
  WeekDay        smallint,
  Completed      datetime,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE EventState (
  EventId        varchar(32) NOT NULL,
  Date           date NOT NULL,
  Activated      boolean NOT NULL,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Service (
  ServiceId      varchar(32) PRIMARY KEY NOT NULL,
  Date           date NOT NULL,
  Studies        smallint,
  Comment        nvarchar(256),
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE ServiceItem (
  ServiceItemId  varchar(32) NOT NULL,
  ServiceId      varchar(32) NOT NULL,
  Day            smallint NOT NULL,
  Books          smallint,
  Brochures      smallint,
  Hours          smallint,
  Minutes        smallint,
  Magazines      smallint,
  Visits         smallint,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE ServiceMoving (
  ToServiceId    varchar(32) NOT NULL,
  FromServiceId  varchar(32) NOT NULL,
  Minutes        smallint NOT NULL,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Person (
  PersonId       varchar(32) PRIMARY KEY NOT NULL,
  FullName       nvarchar(128) NOT NULL,
  Address        nvarchar(256),
  ContactId      integer,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Delivery (
  PersonId       varchar(32) NOT NULL,
  Magazine       smallint NOT NULL,
  IssueNumber    date NOT NULL,
  "Timestamp"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE xSetting (
  SettingId      smallint NOT NULL,
  HasCheckBox    boolean NOT NULL DEFAULT 0,
  Value          text
);
CREATE TABLE Storage (
  StorageId      smallint NOT NULL,
  Date           date,
  Value          integer
);
-- Settings of revision 1: 0 time-picker interval, 1 first day of week (1 = Sunday), 2 moving minutes, 3 report recipient,
-- 4 LED, 5 vibration, 6 ringtone, 7 feedback, 8 remove data, 9 synchronize
INSERT INTO xSetting (SettingId, HasCheckBox, Value) VALUES
  (0, 0, '5'), (1, 0, '0'), (2, 1, '1'), (3, 0, NULL), (4, 0, '0'),
  (5, 0, '0'), (6, 0, NULL), (7, 0, '{"Email":"feedback@example.org","Subject":"JW Planner"}'), (8, 0, NULL), (9, 1, NULL);
INSERT INTO Storage (StorageId, Date, Value) VALUES (1, CURRENT_DATE, 1);
