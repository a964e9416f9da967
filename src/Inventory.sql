-- Schema of the vendor part catalog and of the tables it refers to.
create schema if not exists Inventory;

create table if not exists Inventory.PART (
	PARTKEY serial primary key,
	PARTNO varchar(40) not null unique,
	DESCRIPTION varchar(200),
	Deleted smallint not null default 0
);

create table if not exists Inventory.VENDOR (
	VENDORKEY serial primary key,
	CODE varchar(20) not null unique,
	NAME varchar(100)
);

create table if not exists Inventory.MANUFACTURER (
	MFRKEY serial primary key,
	CODE varchar(20) not null unique,
	NAME varchar(100)
);

create table if not exists Inventory.MFRCAT (
	MFRCATKEY serial primary key,
	MFRKEY int not null references Inventory.MANUFACTURER,
	PARTKEY int not null references Inventory.PART,
	MFRPRTNO varchar(40) not null,
	Deleted smallint not null default 0
);

-- Deleted 0 is the live row, n the n-th deleted copy of the vendor part number.
create table if not exists Inventory.PRTVENCT (
	VENDCATKEY serial primary key,
	PARTKEY int not null references Inventory.PART,
	VENDORKEY int not null references Inventory.VENDOR,
	VENDPRTNO varchar(40) not null,
	VENDPRTDESC varchar(200),
	UOP varchar(20),
	MINPURQTY numeric(12, 2),
	QTYPERUOP numeric(12, 2),
	ISMFR boolean not null default false,
	ISPRIMARY boolean not null default false,
	WARRANTYPERIOD int,
	WARRANTYCOMMENTS varchar(200),
	COMMENTS text,
	LASTPURDATE date,
	LASTCOST numeric(12, 2),
	LASTQTY numeric(12, 2),
	LEADTIME int,
	Deleted smallint not null default 0,
	ADDEDBY varchar(20),
	ADDEDDATETIME timestamp,
	unique (VENDPRTNO, Deleted)
);

create table if not exists Inventory.MFRXREF (
	MFRXREFKEY serial primary key,
	VENDCATKEY int not null references Inventory.PRTVENCT,
	MFRCATKEY int not null references Inventory.MFRCAT,
	ADDEDBY varchar(20),
	ADDEDDATETIME timestamp
);
