-- Log database beside the program (CommonParameters.dbLogTypePath); ClassSaveLog.FnSaveLog runs its SQL here.
CREATE TABLE Log (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LogTime TEXT,
    LogText TEXT
);
