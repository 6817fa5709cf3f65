-- Tables that the library's jobs use.
CREATE TABLE cysalinPrePayDtl (
    cysalinYear int NOT NULL,
    cysalinApplyNo int NOT NULL,
    cysalinDecideNo int NOT NULL,
    cysalinPrePayYear int NOT NULL,
    cysalinPrePayNo int NOT NULL,
    cysalinApplySeq int NOT NULL,
    cysalinDecideSeq int NOT NULL,
    cysalinPayeeNo nvarchar(20),
    cysalinPayeeName nvarchar(100),
    cysalinOutlayYear int,
    cysalinOutlayCode nvarchar(20),
    cysalinBgtSourceCode nvarchar(20),
    cysalinAccKind nvarchar(20),
    cysalinBizCode nvarchar(20),
    cysalinMoney decimal(18, 2),
    cysalinMemo nvarchar(200),
    cysalinPlanCode nvarchar(20),
    cysalinExchNo nvarchar(20),
    cysalinExchMakeDate datetime,
    cysalinExchPassDate datetime,
    cysalinBgtDepCode nvarchar(20),
    tsbtemp nvarchar(50),
    cysalinPayNoMapping int,
    cysalinGroupNo int,
    FK_VisaNo int,
    FK_DetailNo int,
    PRIMARY KEY (cysalinYear, cysalinApplyNo, cysalinDecideNo, cysalinPrePayYear, cysalinPrePayNo, cysalinApplySeq, cysalinDecideSeq)
);

CREATE TABLE actWay (
    acwYear int NOT NULL PRIMARY KEY,
    acwNo int NOT NULL
);

CREATE TABLE tsbapply (
    tsbyear int NOT NULL,
    tsbapplyno int NOT NULL,
    tsbkindnum nvarchar(10),
    PRIMARY KEY (tsbyear, tsbapplyno)
);

CREATE TABLE actpay (
    acmyear int NOT NULL,
    acmno int NOT NULL,
    acppayyear int NOT NULL,
    acppayno int NOT NULL
);

CREATE TABLE actpayvisa (
    acmyear int NOT NULL,
    acmno int NOT NULL,
    acppayyear int NOT NULL,
    acppayno int NOT NULL,
    acvno int NOT NULL,
    acmno1 int NOT NULL,
    acvno1 int NOT NULL,
    acmno2 int NOT NULL,
    acvno2 int NOT NULL,
    acvsubno int NOT NULL,
    acmnoprv int NOT NULL
);
