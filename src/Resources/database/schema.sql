-- Tables of a new database (SimpleSQLManager runs this when it creates the file); no rows.
CREATE TABLE arindex (cdex INTEGER, cindexname TEXT PRIMARY KEY, chash TEXT, cloadkind TEXT, carmindex TEXT, cignor TEXT, csearch TEXT, cicopath TEXT);
CREATE TABLE ararm (cindex INTEGER PRIMARY KEY, cname TEXT, cversion TEXT, cnoticeid TEXT, cpath TEXT, cmovpath TEXT, ciflocation TEXT, clocation TEXT);
CREATE TABLE arlink (cname TEXT, clinkarm TEXT, PRIMARY KEY (cname, clinkarm));
CREATE TABLE WeaponType (WeaponTypeID INTEGER PRIMARY KEY, Description TEXT);
CREATE TABLE Weapon (WeaponID INTEGER PRIMARY KEY, WeaponName TEXT, Damage REAL, Cost REAL, Weight REAL, WeaponTypeID INTEGER);
