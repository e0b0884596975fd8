-- The tables dummyReader reads and writes. InnoDB, since the feed runs inside BEGIN/COMMIT.
CREATE DATABASE IF NOT EXISTS superticker;
USE superticker;

CREATE TABLE IF NOT EXISTS closing_group (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    broadcastName VARCHAR(255)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS closing_status (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS closing_institution_type (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    broadcastName VARCHAR(255)
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS closing_institution (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    statusID INT NOT NULL,
    output TINYINT(1) NOT NULL DEFAULT 0,
    typeID INT NULL,
    groupID INT NOT NULL,
    sourceID INT NOT NULL
) ENGINE=InnoDB;

-- The data sources rows are copied from (ReaderUtils.SourceTracking).
CREATE TABLE IF NOT EXISTS data_source (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL UNIQUE,
    provider VARCHAR(255),
    type VARCHAR(50),
    url VARCHAR(1024),
    notes TEXT
) ENGINE=InnoDB;

-- The latest heartbeat of each agent (ReaderUtils.AgentStatus).
CREATE TABLE IF NOT EXISTS agent_status (
    agent VARCHAR(255) PRIMARY KEY,
    ok TINYINT(1) NOT NULL,
    message TEXT NOT NULL,
    intervalMinutes INT NOT NULL,
    beat DATETIME NOT NULL
) ENGINE=InnoDB;
