-- SYSCAT catalog views of DB2 for Linux/Unix/Windows over PostgreSQL's own catalog, created by the driver stand-in
-- (stubs/IBM.Data.DB2) in a database on first use: DB2's view and column names, the columns the tools read.
-- A name PostgreSQL keeps in lower case (an unquoted one) is shown in upper case, as DB2 keeps it. A routine's
-- specific name is SQL<oid>; PostgreSQL's own schemas (pg_*, information_schema) and the Informix stand-in's catalog
-- (informix) are left out.
CREATE SCHEMA syscat;
CREATE SCHEMA sysibm;
CREATE FUNCTION syscat.db2name(text) RETURNS varchar LANGUAGE sql IMMUTABLE
  AS 'SELECT CASE WHEN $1 = lower($1) THEN upper($1) ELSE $1 END';
CREATE FUNCTION syscat.db2type(text) RETURNS varchar LANGUAGE sql IMMUTABLE
  AS 'SELECT CASE $1 WHEN ''int2'' THEN ''SMALLINT'' WHEN ''int4'' THEN ''INTEGER'' WHEN ''int8'' THEN ''BIGINT''
    WHEN ''float4'' THEN ''REAL'' WHEN ''float8'' THEN ''DOUBLE'' WHEN ''numeric'' THEN ''DECIMAL''
    WHEN ''bpchar'' THEN ''CHARACTER'' WHEN ''text'' THEN ''VARCHAR'' WHEN ''bytea'' THEN ''BLOB''
    WHEN ''bool'' THEN ''BOOLEAN'' ELSE upper($1) END';
CREATE FUNCTION syscat.shown(oid) RETURNS boolean LANGUAGE sql STABLE
  AS 'SELECT nspname !~ ''^(pg_|information_schema$|informix$)'' FROM pg_namespace WHERE oid = $1';

CREATE VIEW syscat.schemata AS
  SELECT syscat.db2name(nspname) AS schemaname, syscat.db2name(pg_get_userbyid(nspowner)) AS owner,
    obj_description(oid, 'pg_namespace')::varchar AS remarks
  FROM pg_namespace WHERE syscat.shown(oid);

CREATE VIEW syscat.tablespaces AS SELECT syscat.db2name(spcname) AS tbspace FROM pg_tablespace;

CREATE VIEW syscat.tables AS
  SELECT syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    syscat.db2name(pg_get_userbyid(c.relowner)) AS owner,
    (CASE c.relkind WHEN 'v' THEN 'V' WHEN 'm' THEN 'S' ELSE 'T' END)::char(1) AS type,
    syscat.db2name(coalesce(s.spcname, 'pg_default')) AS tbspace, obj_description(c.oid, 'pg_class')::varchar AS remarks
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace LEFT JOIN pg_tablespace s ON s.oid = c.reltablespace
  WHERE c.relkind IN ('r', 'p', 'v', 'm') AND syscat.shown(n.oid);

CREATE VIEW syscat.views AS
  SELECT syscat.db2name(n.nspname) AS viewschema, syscat.db2name(c.relname) AS viewname,
    ('CREATE VIEW ' || c.oid::regclass::text || ' AS ' || pg_get_viewdef(c.oid))::varchar AS text
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE c.relkind = 'v' AND syscat.shown(n.oid);

CREATE VIEW syscat.columns AS
  SELECT syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname, syscat.db2name(a.attname) AS colname,
    (a.attnum - 1)::smallint AS colno, syscat.db2type(t.typname) AS typename,
    (CASE WHEN a.atttypmod > 4 AND t.typname IN ('bpchar', 'varchar') THEN a.atttypmod - 4
      WHEN a.atttypmod > 4 AND t.typname = 'numeric' THEN (a.atttypmod - 4) >> 16 WHEN t.typlen > 0 THEN t.typlen ELSE 0 END) AS length,
    (CASE WHEN a.atttypmod > 4 AND t.typname = 'numeric' THEN (a.atttypmod - 4) & 65535 ELSE 0 END)::smallint AS scale,
    (CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END)::char(1) AS nulls,
    regexp_replace(pg_get_expr(d.adbin, d.adrelid), '^(''.*'')::[a-z ]+$', '\1')::varchar AS default,
    (SELECT k.i::smallint FROM pg_constraint p, unnest(p.conkey) WITH ORDINALITY k(attnum, i)
      WHERE p.conrelid = c.oid AND p.contype = 'p' AND k.attnum = a.attnum) AS keyseq,
    col_description(c.oid, a.attnum)::varchar AS remarks
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    JOIN pg_type t ON t.oid = a.atttypid LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
  WHERE a.attnum > 0 AND NOT a.attisdropped AND c.relkind IN ('r', 'p', 'v', 'm') AND syscat.shown(n.oid);

CREATE VIEW syscat.indexes AS
  SELECT syscat.db2name(n.nspname) AS indschema, syscat.db2name(ic.relname) AS indname,
    syscat.db2name(tn.nspname) AS tabschema, syscat.db2name(tc.relname) AS tabname,
    (SELECT string_agg((CASE WHEN k.opt & 1 = 1 THEN '-' ELSE '+' END) || syscat.db2name(a.attname), '' ORDER BY k.i)
      FROM unnest(i.indkey::int2[], i.indoption::int2[]) WITH ORDINALITY k(attnum, opt, i)
      JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum)::varchar AS colnames,
    (CASE WHEN i.indisprimary THEN 'P' WHEN i.indisunique THEN 'U' ELSE 'D' END)::char(1) AS uniquerule,
    'REG'::varchar AS indextype,
    (CASE WHEN EXISTS (SELECT 1 FROM pg_constraint o WHERE o.conindid = i.indexrelid AND o.contype IN ('p', 'u')) THEN 1 ELSE 0 END)::smallint AS system_required
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_namespace n ON n.oid = ic.relnamespace
    JOIN pg_class tc ON tc.oid = i.indrelid JOIN pg_namespace tn ON tn.oid = tc.relnamespace
  WHERE syscat.shown(n.oid);

CREATE VIEW syscat.indexcoluse AS
  SELECT syscat.db2name(n.nspname) AS indschema, syscat.db2name(ic.relname) AS indname, syscat.db2name(a.attname) AS colname,
    k.i::smallint AS colseq, (CASE WHEN k.opt & 1 = 1 THEN 'D' ELSE 'A' END)::char(1) AS colorder
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_namespace n ON n.oid = ic.relnamespace
    CROSS JOIN LATERAL unnest(i.indkey::int2[], i.indoption::int2[]) WITH ORDINALITY k(attnum, opt, i)
    JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum
  WHERE syscat.shown(n.oid);

CREATE VIEW syscat.tabconst AS
  SELECT syscat.db2name(o.conname) AS constname, syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    upper(o.contype)::char(1) AS type
  FROM pg_constraint o JOIN pg_class c ON c.oid = o.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE o.contype IN ('p', 'u', 'f', 'c') AND syscat.shown(n.oid);

CREATE VIEW syscat.keycoluse AS
  SELECT syscat.db2name(o.conname) AS constname, syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    syscat.db2name(a.attname) AS colname, k.i::smallint AS colseq
  FROM pg_constraint o JOIN pg_class c ON c.oid = o.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    CROSS JOIN LATERAL unnest(o.conkey) WITH ORDINALITY k(attnum, i)
    JOIN pg_attribute a ON a.attrelid = o.conrelid AND a.attnum = k.attnum
  WHERE o.contype IN ('p', 'u', 'f') AND syscat.shown(n.oid);

CREATE VIEW syscat.references AS
  SELECT syscat.db2name(o.conname) AS constname, syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    syscat.db2name(rn.nspname) AS reftabschema, syscat.db2name(r.relname) AS reftabname,
    (SELECT syscat.db2name(u.conname) FROM pg_constraint u WHERE u.conindid = o.conindid AND u.contype IN ('p', 'u')) AS refkeyname,
    upper(o.confdeltype)::char(1) AS deleterule, upper(o.confupdtype)::char(1) AS updaterule
  FROM pg_constraint o JOIN pg_class c ON c.oid = o.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
    JOIN pg_class r ON r.oid = o.confrelid JOIN pg_namespace rn ON rn.oid = r.relnamespace
  WHERE o.contype = 'f' AND syscat.shown(n.oid);

CREATE VIEW syscat.checks AS
  SELECT syscat.db2name(o.conname) AS constname, syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    regexp_replace(pg_get_constraintdef(o.oid), '^CHECK \((.*)\)$', '\1')::varchar AS text
  FROM pg_constraint o JOIN pg_class c ON c.oid = o.conrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE o.contype = 'c' AND syscat.shown(n.oid);

CREATE VIEW syscat.triggers AS
  SELECT syscat.db2name(n.nspname) AS trigschema, syscat.db2name(t.tgname) AS trigname,
    syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname, pg_get_triggerdef(t.oid)::varchar AS text,
    obj_description(t.oid, 'pg_trigger')::varchar AS remarks
  FROM pg_trigger t JOIN pg_class c ON c.oid = t.tgrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE NOT t.tgisinternal AND syscat.shown(n.oid);

-- Privileges on tables and views, a row a grantor and grantee (GRANTEETYPE G for PUBLIC, U a login, R another role):
-- Y held, G held with the grant option, N not held. The owner's own privileges are left out; PostgreSQL grants no
-- CONTROL, ALTER or INDEX.
CREATE VIEW syscat.tabauth AS
  SELECT syscat.db2name(pg_get_userbyid(a.grantor)) AS grantor,
    (CASE WHEN a.grantee = 0 THEN 'PUBLIC' ELSE syscat.db2name(pg_get_userbyid(a.grantee)) END)::varchar AS grantee,
    (CASE WHEN a.grantee = 0 THEN 'G' WHEN r.rolcanlogin THEN 'U' ELSE 'R' END)::char(1) AS granteetype,
    syscat.db2name(n.nspname) AS tabschema, syscat.db2name(c.relname) AS tabname,
    'N'::char(1) AS controlauth, 'N'::char(1) AS alterauth, 'N'::char(1) AS indexauth,
    coalesce(max(CASE WHEN a.is_grantable THEN 'G' ELSE 'Y' END) FILTER (WHERE a.privilege_type = 'DELETE'), 'N')::char(1) AS deleteauth,
    coalesce(max(CASE WHEN a.is_grantable THEN 'G' ELSE 'Y' END) FILTER (WHERE a.privilege_type = 'INSERT'), 'N')::char(1) AS insertauth,
    coalesce(max(CASE WHEN a.is_grantable THEN 'G' ELSE 'Y' END) FILTER (WHERE a.privilege_type = 'REFERENCES'), 'N')::char(1) AS refauth,
    coalesce(max(CASE WHEN a.is_grantable THEN 'G' ELSE 'Y' END) FILTER (WHERE a.privilege_type = 'SELECT'), 'N')::char(1) AS selectauth,
    coalesce(max(CASE WHEN a.is_grantable THEN 'G' ELSE 'Y' END) FILTER (WHERE a.privilege_type = 'UPDATE'), 'N')::char(1) AS updateauth
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace CROSS JOIN LATERAL aclexplode(c.relacl) a
    LEFT JOIN pg_roles r ON r.oid = a.grantee
  WHERE c.relkind IN ('r', 'p', 'v', 'm') AND a.grantee <> c.relowner AND syscat.shown(n.oid)
  GROUP BY a.grantor, a.grantee, r.rolcanlogin, n.nspname, c.relname;

CREATE VIEW syscat.routines AS
  SELECT syscat.db2name(n.nspname) AS routineschema, syscat.db2name(p.proname) AS routinename,
    upper(p.prokind)::char(1) AS routinetype, NULL::varchar AS routinemodulename, ('SQL' || p.oid)::varchar AS specificname,
    (CASE WHEN l.lanname IN ('sql', 'plpgsql') THEN 'SQL' ELSE upper(l.lanname) END)::varchar AS language,
    (CASE WHEN p.proretset THEN 'T' ELSE 'S' END)::char(1) AS functiontype, p.pronargs AS parm_count,
    pg_get_functiondef(p.oid)::varchar AS text, obj_description(p.oid, 'pg_proc')::varchar AS remarks
  FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace JOIN pg_language l ON l.oid = p.prolang
  WHERE p.prokind IN ('f', 'p') AND syscat.shown(n.oid);

CREATE VIEW syscat.procedures AS
  SELECT routineschema AS procschema, routinename AS procname, specificname, language, parm_count, text, remarks
  FROM syscat.routines WHERE routinetype = 'P';

CREATE VIEW syscat.functions AS
  SELECT routineschema AS funcschema, routinename AS funcname, specificname, language, functiontype AS type, parm_count, text, remarks
  FROM syscat.routines WHERE routinetype = 'F';

-- Parameters (ROWTYPE P in, O out, B in-out, C a result: a table function's column or, at ordinal 0, a scalar
-- function's value).
CREATE VIEW syscat.routineparms AS
  SELECT syscat.db2name(n.nspname) AS routineschema, syscat.db2name(p.proname) AS routinename, ('SQL' || p.oid)::varchar AS specificname,
    syscat.db2name(coalesce(a.name, '')) AS parmname,
    (CASE coalesce(a.mode, 'i') WHEN 'i' THEN 'P' WHEN 'v' THEN 'P' WHEN 'o' THEN 'O' WHEN 'b' THEN 'B' ELSE 'C' END)::char(1) AS rowtype,
    a.i::smallint AS ordinal, syscat.db2type(t.typname) AS typename, 0 AS length, 0::smallint AS scale,
    NULL::varchar AS sourcetype, NULL::integer AS array_length
  FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
    CROSS JOIN LATERAL unnest(coalesce(p.proallargtypes, p.proargtypes::oid[]), p.proargmodes, p.proargnames) WITH ORDINALITY a(type, mode, name, i)
    JOIN pg_type t ON t.oid = a.type
  WHERE p.prokind IN ('f', 'p') AND syscat.shown(n.oid)
  UNION ALL
  SELECT syscat.db2name(n.nspname), syscat.db2name(p.proname), ('SQL' || p.oid)::varchar, '', 'C', 0::smallint,
    syscat.db2type(t.typname), 0, 0::smallint, NULL, NULL
  FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace JOIN pg_type t ON t.oid = p.prorettype
  WHERE p.prokind = 'f' AND NOT p.proretset AND p.proallargtypes IS NULL AND t.typname <> 'void' AND syscat.shown(n.oid);

CREATE VIEW syscat.procparms AS
  SELECT routineschema AS procschema, routinename AS procname, specificname, ordinal, parmname, typename, length, scale,
    (CASE rowtype WHEN 'O' THEN 'OUT' WHEN 'B' THEN 'INOUT' ELSE 'IN' END)::varchar AS parm_mode, sourcetype, array_length
  FROM syscat.routineparms r WHERE EXISTS (SELECT 1 FROM syscat.procedures WHERE specificname = r.specificname);

CREATE VIEW syscat.funcparms AS
  SELECT routineschema AS funcschema, routinename AS funcname, specificname, rowtype, ordinal, parmname, typename, length, scale
  FROM syscat.routineparms r WHERE EXISTS (SELECT 1 FROM syscat.functions WHERE specificname = r.specificname);

-- Distinct types (PostgreSQL domains); PostgreSQL has no array types of a fixed length.
CREATE VIEW sysibm.sysdatatypes AS
  SELECT syscat.db2name(t.typname) AS name, syscat.db2name(n.nspname) AS schema, syscat.db2type(b.typname) AS sourcetype,
    0 AS length, 0::smallint AS scale, 'U'::char(1) AS definertype, 0 AS array_length
  FROM pg_type t JOIN pg_namespace n ON n.oid = t.typnamespace JOIN pg_type b ON b.oid = t.typbasetype
  WHERE t.typtype = 'd' AND syscat.shown(n.oid);

-- The catalog views are readable by every login, as DB2's are.
GRANT USAGE ON SCHEMA syscat, sysibm TO PUBLIC;
GRANT SELECT ON ALL TABLES IN SCHEMA syscat, sysibm TO PUBLIC;
