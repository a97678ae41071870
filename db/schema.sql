DROP TABLE IF EXISTS OrderLines;
DROP TABLE IF EXISTS Orders;
CREATE TABLE Orders (Id INT PRIMARY KEY, TenantId INT NOT NULL, Name VARCHAR(100) NOT NULL) ENGINE=InnoDB;
CREATE TABLE OrderLines (Id INT PRIMARY KEY, FId INT NOT NULL, Product VARCHAR(100) NOT NULL) ENGINE=InnoDB;
INSERT INTO Orders VALUES (1, 1, 'Apple'), (2, 1, 'Cherry'), (3, 1, 'Banana'), (4, 2, 'Damson');
INSERT INTO OrderLines VALUES (1, 1, 'Crate'), (2, 1, 'Box'), (3, 2, 'Bag');
