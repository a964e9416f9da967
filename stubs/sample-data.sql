-- Sample data standing for the setup screens of the other modules (parts, vendors,
-- manufacturers and the manufacturer catalog); see README.md.
insert into Inventory.PART (PARTKEY, PARTNO, DESCRIPTION, Deleted) values
	(1, 'P-100', 'Hex bolt M8x20', 0),
	(2, 'P-200', 'Ball bearing 6204', 0),
	(3, 'P-300', 'V-belt A42', 0),
	(4, 'P-900', 'Discontinued washer', 1)
on conflict do nothing;

insert into Inventory.VENDOR (VENDORKEY, CODE, NAME) values
	(1, 'ACME', 'Acme Supply'),
	(2, 'GLOBAL', 'Global Industrial'),
	(3, 'NORTH', 'Northern Parts')
on conflict do nothing;

insert into Inventory.MANUFACTURER (MFRKEY, CODE, NAME) values
	(1, 'MFA', 'Alpha Fasteners'),
	(2, 'MFB', 'Beta Bearings'),
	(3, 'MFC', 'Gamma Belts')
on conflict do nothing;

insert into Inventory.MFRCAT (MFRCATKEY, MFRKEY, PARTKEY, MFRPRTNO, Deleted) values
	(1, 1, 1, 'AF-8X20', 0),
	(2, 2, 1, 'BB-M8-20', 0),
	(3, 1, 1, 'AF-8X20-OLD', 1),
	(4, 2, 2, 'BB-6204', 0),
	(5, 3, 3, 'GB-A42', 0)
on conflict do nothing;
