-- Tables of a new database (SimpleSQLManager runs this when it creates the file); the sample weapons that
-- SimpleTable lists, one of them of a type with no WeaponType row.
CREATE TABLE arindex (cdex INTEGER, cindexname TEXT PRIMARY KEY, chash TEXT, cloadkind TEXT, carmindex TEXT, cignor TEXT, csearch TEXT, cicopath TEXT);
CREATE TABLE ararm (cindex INTEGER PRIMARY KEY, cname TEXT, cversion TEXT, cnoticeid TEXT, cpath TEXT, cmovpath TEXT, ciflocation TEXT, clocation TEXT);
CREATE TABLE arlink (cname TEXT, clinkarm TEXT, PRIMARY KEY (cname, clinkarm));
CREATE TABLE WeaponType (WeaponTypeID INTEGER PRIMARY KEY, Description TEXT);
CREATE TABLE Weapon (WeaponID INTEGER PRIMARY KEY, WeaponName TEXT, Damage REAL, Cost REAL, Weight REAL, WeaponTypeID INTEGER);
INSERT INTO WeaponType VALUES (1, 'Blade'), (2, 'Bow'), (3, 'Staff');
INSERT INTO Weapon VALUES (1, 'Sword', 10, 5, 3, 1), (2, 'Longbow', 7.5, 12, 1, 2), (3, 'Oak Staff', 6, 8, 2, 3),
  (4, 'Dagger', 4, 2, 0.5, 1), (5, 'Crossbow', 9, 15, 4, 2), (6, 'Ghost Blade', 1, 1, 1, 9);
