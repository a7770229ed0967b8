-- The module's tables and the stored procedures that SqlDataProvider names (MariaDB).
-- Each procedure takes its values in the order that SqlDataProvider passes them.
CREATE TABLE IF NOT EXISTS zalnebexVideoRating (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    ModuleId INT NOT NULL,
    UserId VARCHAR(50),
    Rate FLOAT NOT NULL,
    VideoName VARCHAR(255),
    IP VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS zalnebexVideoComments (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    ModuleID INT NOT NULL,
    UserName VARCHAR(100),
    Comments TEXT,
    IP VARCHAR(50),
    VideoName VARCHAR(255),
    VideoSource VARCHAR(500),
    EmailID VARCHAR(255),
    PostedDate DATETIME NOT NULL
);

CREATE OR REPLACE PROCEDURE AddmfsVideoRatings(p_ModuleId INT, p_UserId VARCHAR(50), p_Rate FLOAT, p_VideoName VARCHAR(255), p_IP VARCHAR(50))
    INSERT INTO zalnebexVideoRating (ModuleId, UserId, Rate, VideoName, IP) VALUES (p_ModuleId, p_UserId, p_Rate, p_VideoName, p_IP);

CREATE OR REPLACE PROCEDURE GetmfsVideoRatingsAverage(p_ModuleId INT, p_VideoName VARCHAR(255))
    SELECT AVG(Rate) FROM zalnebexVideoRating WHERE ModuleId = p_ModuleId AND VideoName = p_VideoName;

CREATE OR REPLACE PROCEDURE GetmfsVideoRatingVotes(p_ModuleId INT, p_VideoName VARCHAR(255))
    SELECT COUNT(*) FROM zalnebexVideoRating WHERE ModuleId = p_ModuleId AND VideoName = p_VideoName;

CREATE OR REPLACE PROCEDURE ClearmfsVideoRatings(p_ModuleId INT)
    DELETE FROM zalnebexVideoRating WHERE ModuleId = p_ModuleId;

CREATE OR REPLACE PROCEDURE AddmfsVideoComments(p_ModuleID INT, p_UserName VARCHAR(100), p_Comments TEXT, p_IP VARCHAR(50), p_VideoName VARCHAR(255), p_VideoSource VARCHAR(500), p_EmailID VARCHAR(255))
    INSERT INTO zalnebexVideoComments (ModuleID, UserName, Comments, IP, VideoName, VideoSource, EmailID, PostedDate)
    VALUES (p_ModuleID, p_UserName, p_Comments, p_IP, p_VideoName, p_VideoSource, p_EmailID, NOW());

CREATE OR REPLACE PROCEDURE GetmfsVideoComments(p_ModuleID INT, p_VideoName VARCHAR(255))
    SELECT ID, UserName, EmailID, Comments, PostedDate FROM zalnebexVideoComments
    WHERE ModuleID = p_ModuleID AND VideoName = p_VideoName ORDER BY ID;

CREATE OR REPLACE PROCEDURE DeletemfsVideoComments(p_ModuleID INT, p_ID INT)
    DELETE FROM zalnebexVideoComments WHERE ModuleID = p_ModuleID AND ID = p_ID;
