-- 颜色设置表：工具颜色、工具文字颜色、结果颜色、结果文字颜色（Color.sqlite 由此生成）
CREATE TABLE ColorData (
    CommColor TEXT,
    CommTextColor TEXT,
    ResultColor TEXT,
    ResultTextColor TEXT
);
