-- Tables of RentaRel.BusinessLayer for PostgreSQL. Safe to run again: every table is created only
-- when it is missing. Names are quoted, since the PostgreSQL provider quotes them as the metas
-- spell them. Auto-increment keys are serial: the provider reads the new key with RETURNING.

-- Application log, written by AppLogTableTraceListener (AppLogMeta).
CREATE TABLE IF NOT EXISTS "AppLog" (
    "LogID" serial PRIMARY KEY,
    "Title" varchar(255),
    "Message" text,
    "ActorID" varchar(50),
    "ActorName" varchar(255),
    "ObjectType" varchar(255),
    "ObjectID" varchar(255),
    "Category" varchar(255),
    "Timestamp" timestamp,
    "MachineName" varchar(255),
    "AppDomainName" varchar(255),
    "FormattedMessage" text,
    "Status" smallint NOT NULL
);

-- Application settings of actors (ActorId) or global ones (ActorId null), read and saved by
-- AppSettingsManager (AppSettingsMeta). Status 1 is active.
CREATE TABLE IF NOT EXISTS "AppSettings" (
    "AppSettingId" serial PRIMARY KEY,
    "ActorId" varchar(50),
    "Application" varchar(255) NOT NULL,
    "Module" varchar(255) NOT NULL,
    "Context" varchar(255),
    "Component" varchar(255) NOT NULL,
    "PropertyPathString" varchar(255),
    "Value" varchar(4000),
    "Description" varchar(255),
    "ValidFrom" timestamp NOT NULL,
    "ValidUntil" timestamp,
    "Status" smallint NOT NULL
);

-- Localised texts (TextSourceMeta).
CREATE TABLE IF NOT EXISTS "TextSource" (
    "Id" serial PRIMARY KEY,
    "Application" varchar(255) NOT NULL,
    "Module" varchar(255) NOT NULL,
    "Name" varchar(255) NOT NULL,
    "LanguageCode" char(2) NOT NULL,
    "CultureCode" varchar(255) NOT NULL,
    "Value" varchar(2000),
    "Description" varchar(2000),
    "Status" smallint NOT NULL
);

-- Pessimistic locks kept by DefaultLockManager (LockMeta): one row per locked object, the id
-- values joined by '#'. Mode is the LockMode value; a row past ExpiresOn counts as no lock.
CREATE TABLE IF NOT EXISTS "Lock" (
    "LockId" serial PRIMARY KEY,
    "ObjectType" varchar(255) NOT NULL,
    "ObjectId" varchar(255) NOT NULL,
    "OwnerId" varchar(50) NOT NULL,
    "Mode" integer NOT NULL,
    "ExpiresOn" timestamp NOT NULL,
    UNIQUE ("ObjectType", "ObjectId")
);

-- Security sources read by EntitySecurityProvider. They are views over an application's own user
-- and organisation tables; here they are plain tables that an application or a test fills.
CREATE TABLE IF NOT EXISTS "VAdmUserInfo" (
    "UserId" integer NOT NULL,
    "Username" varchar(128) NOT NULL,
    "FullName" varchar(256) NOT NULL,
    "OrganizationId" integer NOT NULL,
    "OrganizationName" varchar(256) NOT NULL,
    "BusinessUnitId" integer NOT NULL,
    "BusinessUnitName" varchar(256) NOT NULL,
    "LanguageCode" char(2) NOT NULL,
    "CultureCode" varchar(64) NOT NULL
);

CREATE TABLE IF NOT EXISTS "VAdmTeamMembership" (
    "OrganizationId" integer NOT NULL,
    "UserId" integer NOT NULL,
    "TeamId" integer NOT NULL,
    "IsTeamAdministrator" boolean NOT NULL,
    "CanWrite" boolean NOT NULL,
    "CanDelete" boolean NOT NULL
);

CREATE TABLE IF NOT EXISTS "VAdmOrganizationTeams" (
    "OrganizationId" integer NOT NULL,
    "TeamId" integer NOT NULL
);

CREATE TABLE IF NOT EXISTS "VAdmOrganizationUnits" (
    "UnitId" integer NOT NULL,
    "OrganizationId" integer NOT NULL
);

CREATE TABLE IF NOT EXISTS "VAdmBusinessUnitHierarchy" (
    "ParentUnitId" integer NOT NULL,
    "ChildUnitId" integer NOT NULL
);

CREATE TABLE IF NOT EXISTS "VAdmUserPrivileges" (
    "UserId" integer NOT NULL,
    "FunctionId" integer NOT NULL
);
